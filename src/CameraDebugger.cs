/*
 * Draws a yellow wireframe of a perspective view volume from the attached camera. Any setting left
 * at 0 falls back to the camera's clip planes or the actual screen size. Each corner is the camera
 * position plus forward, right and up offsets, scaled by a distance.
 */
using UnityEngine;

public class CameraDebugger : MonoBehaviour
{
	public float Near;
	public float Far;
	public float ScreenW;
	public float ScreenH;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnDrawGizmos()
	{
		// Needs a Camera on the same object.
		var camera = this.camera;

		var nearDist = Near == 0.0f ? camera.nearClipPlane : Near;
		var farDist = Far == 0.0f ? camera.farClipPlane : Far;

		var screenW = ScreenW == 0.0f ? Screen.width : ScreenW;
		var screenH = ScreenH == 0.0f ? Screen.height : ScreenH;

		// This is the tangent of half the vertical field of view, multiplied by 1.045. For a 60°
		// field of view it is tan 30° ≈ 0.577, which becomes about 0.603. At 1600x900, thh is then
		// about 1.072.
		var thv = Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad * 0.5f) * 1.045f;
		var thh = thv * screenW / screenH;

		var cameraT = camera.transform;

		// Odd-numbered points lie at the near distance and even-numbered ones at the far distance.
		// Signs choose the corner: minus right with plus up is top-left.
		var p1 = cameraT.position + (cameraT.forward - cameraT.right * thh + cameraT.up * thv) * nearDist;
		var p2 = cameraT.position + (cameraT.forward - cameraT.right * thh + cameraT.up * thv) * farDist;

		var p3 = cameraT.position + (cameraT.forward + cameraT.right * thh + cameraT.up * thv) * nearDist;
		var p4 = cameraT.position + (cameraT.forward + cameraT.right * thh + cameraT.up * thv) * farDist;

		var p5 = cameraT.position + (cameraT.forward - cameraT.right * thh - cameraT.up * thv) * nearDist;
		var p6 = cameraT.position + (cameraT.forward - cameraT.right * thh - cameraT.up * thv) * farDist;

		var p7 = cameraT.position + (cameraT.forward + cameraT.right * thh - cameraT.up * thv) * nearDist;
		var p8 = cameraT.position + (cameraT.forward + cameraT.right * thh - cameraT.up * thv) * farDist;

		Gizmos.color = Color.yellow;

		// The near rectangle is drawn first, then the far rectangle, then the four edges joining
		// them.
		Gizmos.DrawLine(p1, p3);
		Gizmos.DrawLine(p3, p7);
		Gizmos.DrawLine(p7, p5);
		Gizmos.DrawLine(p5, p1);

		Gizmos.DrawLine(p2, p4);
		Gizmos.DrawLine(p4, p8);
		Gizmos.DrawLine(p8, p6);
		Gizmos.DrawLine(p6, p2);

		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p3, p4);
		Gizmos.DrawLine(p7, p8);
		Gizmos.DrawLine(p5, p6);
	}
}
