using UnityEngine;

/// <summary>
/// Only carries a Cinematic reference; its callbacks have no behaviour.
/// </summary>
public class ScrollInfoPanel : MonoBehaviour {

	public Cinematic Cinematic;
	
	// Use this for initialization
	void Start () {
		
			
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDrawGizmos() {

	}		
}
