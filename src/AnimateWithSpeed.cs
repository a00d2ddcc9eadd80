/*
 * Each frame, the global speed is mapped onto a 0–1 factor between SpeedMini and SpeedMaxi. That
 * factor blends the material tint and the UV scroll rate, and the renderer is hidden whenever the
 * tint is fully transparent.
 */
using UnityEngine;


public class AnimateWithSpeed : MonoBehaviour
{
	MeshRenderer mMeshRendererCpt;
	ScrollingUVs mScrollUvsCpt;

	// Settings
	public float SpeedMini = 1*100;
	public float SpeedMaxi = 2*100;

	public Color ColorMini = Color.black;
	public Color ColorMaxi = Color.white;

	public float ScrollUvMini = -1;
	public float ScrollUvMaxi = -2;

	// Use this for initialization
	void Start()
	{
		mMeshRendererCpt = GetComponent <MeshRenderer>();
		// ScrollingUVs is optional, so it is null-checked before use.
		mScrollUvsCpt = GetComponent<ScrollingUVs>();

		UpdateParamters();
	}

	// Update is called once per frame
	void Update()
	{
		UpdateParamters();
	}

	void UpdateParamters()
	{
		float speed = Stats.GlobalSpeedFactor;

		// The speed is scaled by 100 and then clamped. For example, with 100–200, a speed of 1.5
		// gives (150-100)/100 = 0.5, and anything at or below 1 gives 0.
		float speedFactor = (Mathf.Clamp(speed * 100, SpeedMini, SpeedMaxi) - SpeedMini) / (SpeedMaxi - SpeedMini);
		
		Color newColor = Color.Lerp(ColorMini, ColorMaxi, speedFactor);

		// Only an exactly zero alpha hides the object, and then the material and scroll updates
		// are skipped.
		bool visible = newColor.a != 0;

		mMeshRendererCpt.enabled = visible;

		if (visible)
		{
			float newScroll = Mathf.Lerp(ScrollUvMini, ScrollUvMaxi, speedFactor);

			mMeshRendererCpt.material.SetColor("_TintColor", newColor);
			
			if (mScrollUvsCpt != null)
			{
				mScrollUvsCpt.uvAnimationRate.x = newScroll;
			}
		}
	}
}
