/*
 * Moves an object from its starting local position by RatioOffset, scaled by how far the screen's
 * aspect ratio is from 4:3. The move is applied once, in Start. In the editor, while not playing,
 * gizmos preview the offset and where the bounds would end up.
 */
using UnityEngine;


public class AdaptToScreenRatio : MonoBehaviour
{
	public Vector3 RatioOffset;
	Vector3 mInitLocalPos;

	float AspectFactor
	{
		get
		{
			var aspect = (float)Screen.width / Screen.height;

			// At exactly 4:3 (1024x768, for example) the factor is 0, so nothing moves. Narrower
			// screens give a negative factor, which moves the object against RatioOffset.
			aspect -= 4f / 3f;
			aspect /= 0.5271318f;

			return aspect;
		}
	}

	void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			var factor = this.transform.localScale.x;
			var newOffset = (Vector3)(this.transform.localToWorldMatrix * RatioOffset)/factor;

			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, transform.position + newOffset);
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, transform.position + newOffset * AspectFactor);

			if (gameObject.renderer != null)
			{
				Gizmos.color = Color.red;
				var bounds = gameObject.renderer.bounds;
				var extents = bounds.extents;
				Gizmos.DrawWireCube(bounds.center + newOffset, extents * 2);


			}
		}
	}

	// Use this for initialization
	void Start()
	{
		// The position is saved before the shift, so the offset is added to the original position.
		mInitLocalPos = transform.localPosition;

		UpdatePosition();
	}

	void UpdatePosition()
	{
		var factor = AspectFactor;
		var newOffset = RatioOffset * factor;

		transform.localPosition = mInitLocalPos + newOffset;
	}

}
