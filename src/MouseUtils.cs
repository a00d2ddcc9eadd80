/*
 * Reports whether the given object was clicked or tapped this frame. It casts a ray from the main
 * camera through each newly begun touch, or through the mouse position when there are no touches,
 * and checks the collider it hits.
 */
using UnityEngine;

public class MouseUtils
{		
	public static bool CheckClick(GameObject go)
	{
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.touches[i];
				if (touch.phase == TouchPhase.Began) {
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hit;
					// Only the nearest collider hit counts, so an object hidden behind another
					// collider is not reported.
					if (Physics.Raycast (ray, out hit) && hit.collider.gameObject == go) {
						return true;
					}
				}
			}						
		}									
		else
		{
			if (Input.GetKeyDown(KeyCode.Mouse0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit) && hit.collider.gameObject == go) {
					return true;	
				}
			}
		}
			
		return false;
	}
}
