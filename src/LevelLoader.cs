/*
 * Shows a full-screen loading texture and loads a scene additively once OnGUI has run. After that
 * it fades the texture out over about a second.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public string LevelToLoad;
	public Texture LoadingTexture;
	bool mOnGuiCalled = false;
	bool mLevelLoaded = false;
	float mHideTime = 1.0f;

	void Start ()
	{
	}
	
	void Update()
	{
		// Waiting for the first OnGUI means the texture is drawn at least once before the load
		// starts.
		if (mOnGuiCalled && !mLevelLoaded)
		{
			mLevelLoaded = true;
			Application.LoadLevelAdditive(LevelToLoad);
		}
	}
	
	void OnGUI()
	{
		if (LoadingTexture != null)
		{
			if (mLevelLoaded)
			{
				if (mHideTime > 0.0f)
				{
					mHideTime -= Time.deltaTime;
					// The remaining hide time is used as the alpha, so the texture fades from
					// opaque to invisible.
					GUI.color = new Color(1.0f,1.0f,1.0f,mHideTime);
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingTexture, ScaleMode.StretchToFill, true, 1);
				}
			}
			else
			{
				GUI.color = Color.white;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingTexture, ScaleMode.StretchToFill, true, 1);
			}
		}
		// This is set even without a texture, so loading still starts.
		mOnGuiCalled = true;
	}
}
