using UnityEngine;


public class ChangeAmbientColor : MonoBehaviour
{
	public Color AmbientColor = Color.white;

	// Use this for initialization
	void Start()
	{
		// Set once for the whole scene; later AmbientColor edits are not applied.
		RenderSettings.ambientLight = AmbientColor;
	}
}
