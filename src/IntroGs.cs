/*
 * Handles the title screen as a game state. On begin it spawns a copy of the HUD and writes the
 * rune count. Each update turns a click into either closing the tutorial overlay or a raycast,
 * where the name of the hit object starts play or shows the tutorial. On end it destroys the HUD
 * copy.
 */
using UnityEngine;

public class IntroGs : GameState
{
	public GameObject HUD;
	GameObject mHUD = null;

	bool mTutoIsVisible = false;

	public override void BeginGs()
	{
		if (HUD != null)
		{
			mHUD = (GameObject)Instantiate(HUD);
		}
		GameObject RuneText = GameObject.Find("IntroRuneText");
		if ( RuneText != null)
		{
			RuneText.GetComponent<TextMesh>().text = string.Format("{0}", Stats.RuneCount );
		}

		// A high frame-rate target keeps the frame delay before input is read short.
		Application.targetFrameRate = 300;// we need input feedback no matter what!
	}
	
	public override void UpdateGs()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			// While the tutorial is showing, a click only hides it, so nothing behind the overlay
			// is hit.
			if (mTutoIsVisible)
			{
				GameObject.Find("TutoScreen").renderer.enabled = false;
				mTutoIsVisible = false;
			}
			else
			{
				Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(cameraRay, out hit))
				{
					string tag = hit.collider.gameObject.name;
					
					if (tag == "IntroStartArrow")
					{
						GameLoop.Instance.ChangeState(GameLoop.Instance.gameObject.GetComponent<PlayGs>());
					}
	
					if (tag == "TutorialIcon")
					{
						GameObject.Find("TutoScreen").renderer.enabled = true;
						mTutoIsVisible = true;
					}
				}
			}
		}
	}
	
	public override void DrawGs()
	{
	}
	
	public override void EndGs()
	{
		if (mHUD != null)
		{
			Destroy(mHUD);
			mHUD = null;
		}
	}
}
