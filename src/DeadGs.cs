/*
 * Shows the upgrade screen after a run. BeginGs instantiates the UpgradeHUD prefab, caches its
 * child text meshes, button renderers and colliders, and fills them through UpdateTexts. Each
 * UpdateGs frame clears enemies and casts a ray for a click or touch. An upgrade button spends
 * runes, raises a level, saves it to PlayerPrefs and refreshes the texts. A reset button opens a
 * ConfirmHUD, and while that exists the next hit only resolves or dismisses it.
 */
using UnityEngine;

public class DeadGs : GameState
{
	public GameObject		UpgradeHUD;
	public GameObject		ConfirmHUD;

	/// <summary>
	/// Instance of UpgradeHUD; the cached components below all point into it, so they are usable
	/// only after BeginGs ran with a non-null prefab.
	/// </summary>
	GameObject	mUpgradeHUD;
	TextMesh	mRuneCount;

	TextMesh		mLevelBonusDistance;
	TextMesh		mLevelBonusRange;
	TextMesh		mLevelBonusLife;

	TextMesh		mPriceBonusDistance;
	TextMesh		mPriceBonusRange;
	TextMesh		mPriceBonusLife;

	MeshRenderer	mButtonBonusDistance;
	MeshRenderer	mButtonBonusRange;
	MeshRenderer	mButtonBonusLife;

	BoxCollider		mColliderBonusDistance;
	BoxCollider		mColliderBonusRange;
	BoxCollider		mColliderBonusLife;

	TextMesh		mLastRunDistance;
	/// <summary>
	/// UpdateTexts overwrites the checkpoint text each time, so it formats from this saved copy to
	/// keep the {0} placeholder available.
	/// </summary>
	string			mBeginAtInitText;

	/// <summary>
	/// Set when the reset confirmation opens and cleared when it closes; UpdateGs uses it to send
	/// hits to the confirm buttons instead of the upgrade ones.
	/// </summary>
	GameObject	mConfirmHUD;

	public override void BeginGs()
	{
		if (UpgradeHUD != null)
		{
			mUpgradeHUD = (GameObject)Instantiate(UpgradeHUD);

			mRuneCount = mUpgradeHUD.transform.FindChild("RuneCount").gameObject.GetComponent<TextMesh>();

			mLevelBonusDistance = mUpgradeHUD.transform.FindChild("BonusDistLevel").gameObject.GetComponent<TextMesh>();
			mPriceBonusDistance = mUpgradeHUD.transform.FindChild("BonusDistPrice").gameObject.GetComponent<TextMesh>();
			mButtonBonusDistance = mUpgradeHUD.transform.FindChild("BonusDistButton").gameObject.GetComponent<MeshRenderer>();
			mColliderBonusDistance = mUpgradeHUD.transform.FindChild("BonusDistButton").gameObject.GetComponent<BoxCollider>();

			mLevelBonusRange = mUpgradeHUD.transform.FindChild("BonusRangeLevel").gameObject.GetComponent<TextMesh>();
			mPriceBonusRange = mUpgradeHUD.transform.FindChild("BonusRangePrice").gameObject.GetComponent<TextMesh>();
			mButtonBonusRange = mUpgradeHUD.transform.FindChild("BonusRangeButton").gameObject.GetComponent<MeshRenderer>();
			mColliderBonusRange = mUpgradeHUD.transform.FindChild("BonusRangeButton").gameObject.GetComponent<BoxCollider>();

			mLevelBonusLife = mUpgradeHUD.transform.FindChild("BonusLifeLevel").gameObject.GetComponent<TextMesh>();
			mPriceBonusLife = mUpgradeHUD.transform.FindChild("BonusLifePrice").gameObject.GetComponent<TextMesh>();
			mButtonBonusLife = mUpgradeHUD.transform.FindChild("BonusLifeButton").gameObject.GetComponent<MeshRenderer>();
			mColliderBonusLife = mUpgradeHUD.transform.FindChild("BonusLifeButton").gameObject.GetComponent<BoxCollider>();

			mBeginAtInitText = mUpgradeHUD.transform.FindChild("TXT_CheckPoint_Info").gameObject.GetComponent<TextMesh>().text;
			mLastRunDistance = mUpgradeHUD.transform.FindChild("LastRunDistance").gameObject.GetComponent<TextMesh>();

			UpdateTexts();
		}
	}

	/// <summary>
	/// Levels cap at 5. The button turns grey and its collider is disabled when it is maxed or
	/// costs more than Stats.RuneCount, so the raycast in UpdateGs can no longer hit it. Example:
	/// level 3, price 120 and 100 runes gives "3/5", "120", grey and disabled; with 150 runes it
	/// stays white and clickable.
	/// </summary>
	public void	HandleBonusText(TextMesh lvl, TextMesh price, MeshRenderer btn, BoxCollider col, int currentLevel, int upgradePrice)
	{
		lvl.text = string.Format("{0}/5", currentLevel);
		// Resets to the enabled look first, so a button greyed on an earlier call becomes usable
		// again once it is affordable.
		btn.material.SetColor("_TintColor", Color.white);
		col.enabled = true;

		if (currentLevel < 5)
		{
			price.text = string.Format("{0}", upgradePrice);
			if (Stats.RuneCount < upgradePrice)
			{
				btn.material.SetColor("_TintColor", Color.grey);
				col.enabled = false;
			}
		}
		else
		{
			price.text = "max level !";
			btn.material.SetColor("_TintColor", Color.grey);
			col.enabled = false;			
		}
	}
	
	public void	UpdateTexts()
	{
		mRuneCount.text = string.Format("{0}", Stats.RuneCount);

		// Prices are looked up for level + 1, the level the next purchase would reach.
		HandleBonusText(mLevelBonusDistance, mPriceBonusDistance, mButtonBonusDistance, mColliderBonusDistance,
			Stats.LevelBonusDistance, Stats.GetLevelBonusDistancePrice(Stats.LevelBonusDistance + 1));
		HandleBonusText(mLevelBonusRange, mPriceBonusRange, mButtonBonusRange, mColliderBonusRange,
			Stats.LevelBonusRange, Stats.GetLevelBonusRangePrice(Stats.LevelBonusRange + 1));
		HandleBonusText(mLevelBonusLife, mPriceBonusLife, mButtonBonusLife, mColliderBonusLife,
			Stats.LevelBonusLife, Stats.GetLevelBonusLifePrice(Stats.LevelBonusLife + 1));

		// The next distance level's effect, truncated to int, fills the checkpoint text's
		// placeholder.
		int distance = (int)Stats.GetLevelBonusDistanceEffect(Stats.LevelBonusDistance + 1);
		mUpgradeHUD.transform.FindChild("TXT_CheckPoint_Info").gameObject.GetComponent<TextMesh>().text = string.Format(mBeginAtInitText, distance);

		mLastRunDistance.text = string.Format("Your run : {0}m", (int)Stats.Distance);
	}

	public override void UpdateGs()
	{
		// Called every frame, so no enemy survives on this screen.
		Ennemy.KillAll();
		// && binds tighter than ||, so this reads as (touch began) or (mouse pressed this frame).
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetKeyDown(KeyCode.Mouse0))
		{
			Vector3		pos = Vector3.zero;
			if (Input.GetKeyDown(KeyCode.Mouse0))
			{
				pos.x = Input.mousePosition.x;
				pos.y = Input.mousePosition.y;
			}
			else
			{
				pos.x = Input.GetTouch(0).position.x;
				pos.y = Input.GetTouch(0).position.y;
			}

			// The ray comes from the last entry of Camera.allCameras; only the first collider hit
			// is checked, by its GameObject name.
			Camera		cam = Camera.allCameras[Camera.allCameras.Length - 1];
			Ray			r = cam.ScreenPointToRay(pos);
			RaycastHit	hit;
			if (Physics.Raycast(r, out hit))
			{
				string	hitname = hit.collider.gameObject.name;
				if (mConfirmHUD == null)
				{
					if (hitname == "BonusDistButton")
					{
						int price = Stats.GetLevelBonusDistancePrice(Stats.LevelBonusDistance + 1);
						// The price is checked again here before spending. UpdateTexts refreshes
						// the counts and button states whether or not the purchase went through.
						if (Stats.RuneCount >= price)
						{
							Stats.SpendRunes(price);
							Stats.LevelBonusDistance++;
							PlayerPrefs.SetInt("LevelBonusDistance", Stats.LevelBonusDistance);
						}
						UpdateTexts();
					}
					else if (hitname == "BonusRangeButton")
					{
						int price = Stats.GetLevelBonusRangePrice(Stats.LevelBonusRange + 1);
						if (Stats.RuneCount >= price)
						{
							Stats.SpendRunes(price);
							Stats.LevelBonusRange++;
							PlayerPrefs.SetInt("LevelBonusRange", Stats.LevelBonusRange);
						}
						UpdateTexts();
					}
					else if (hitname == "BonusLifeButton")
					{
						int price = Stats.GetLevelBonusLifePrice(Stats.LevelBonusLife + 1);
						if (Stats.RuneCount >= price)
						{
							Stats.SpendRunes(price);
							Stats.LevelBonusLife++;
							PlayerPrefs.SetInt("LevelBonusLife", Stats.LevelBonusLife);
						}
						UpdateTexts();
					}
					else if (hitname == "ContinueBtn")
					{
						// Reloads the current scene to start another run.
						Application.LoadLevel(Application.loadedLevel);
					}
					else if (hitname == "TEMP_ResetBtn")
					{
						mConfirmHUD = (GameObject)Instantiate(ConfirmHUD);
					}
				}
				else
				{
					// Any hit while the confirmation is open closes it, and only ConfirmOk also
					// resets progress. A ray that hits nothing leaves it open.
					if (hitname == "ConfirmOk")
					{
						Stats.ReclaimAllCoinsAndResetProgress();
						UpdateTexts();
					}
					else if (hitname == "ConfirmCancel")
					{
					}

					Destroy(mConfirmHUD);
					mConfirmHUD = null;
				}

			}
		}

	}

	public override void DrawGs()
	{
	}

	public override void EndGs()
	{
		if (mUpgradeHUD != null)
		{
			Destroy(mUpgradeHUD);
			mUpgradeHUD = null;
		}
	}

}
