using UnityEngine;

/// <summary>
/// Empty lifecycle methods; the panel has no behaviour yet.
/// </summary>
public class ConfirmPanel : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
