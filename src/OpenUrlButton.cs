/*
 * Polls every frame and opens Url when this object's collider is clicked or tapped.
 */
using UnityEngine;

public class OpenUrlButton : MonoBehaviour {
	
	public string Url = "http://www.google.com";
	
	void Update() {
		
		if (MouseUtils.CheckClick(gameObject))
			Application.OpenURL(Url);	
	}
}
