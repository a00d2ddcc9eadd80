/*
 * Runs the player character each frame. It advances the run distance through Stats and reads taps,
 * clicks and number keys to pick an element. A tap plays a swing on the layered character, weapon
 * and element sprites and checks enemies and bonuses by their distance along Z.
 * LoadSpriteFromSheets must run after any sprite reload, because it rebuilds the shared mSprites
 * array and the cached clips that every play call uses. The horse, grace-period and invincibility
 * timers count down in Update only while unpaused, and they change how enemies in range are
 * handled.
 */
using UnityEngine;

using Sprite = SpriteManager.Sprite;	//akward but needed

public class Hero : MonoBehaviour
{
	/// <summary>
	/// Any of these can be null when its LookCamera has an empty sheet name or the named
	/// SpriteManager object is missing; LoadSpriteFromSheets skips null ones.
	/// </summary>
	private Sprite mCharacterSprite;
	private Sprite mWeaponSprite;
	private Sprite mElementSprite;

	/// <summary>
	/// Holds the non-null layers in the order character, weapon, element; the play helpers give
	/// index 0 the caller's completion delegate and every other index AnimCompleteHideIt.
	/// </summary>
	private Sprite[] mSprites;
	public LookCamera SpriteHero;
	public LookCamera SpriteWeapon;
	public LookCamera SpriteElement;

	public string RunAnim;
	public string HitAnim1;
	public string HitAnim2;
	public string HitAnim3;
	public string HitAnim4;
	public string HitAnim5;
	
	/// <summary>
	/// A target is inside a zone when testZ = hero Z - 0.5 * hero scale Z - target Z lies strictly
	/// between min and max; with hero Z 0, scale Z 2 and an enemy at Z -5, testZ = 0 - 1 + 5 = 4,
	/// inside -10..10.
	/// </summary>
	public float HitZoneMin = -10;
	public float HitZoneMax = 10;
	public float HitZonePerfectMin = -10;
	/// <summary>
	/// Starts at 0 unless set in the Inspector; ApplyScaleToElement adds the range bonus to it and
	/// to HitZoneMax.
	/// </summary>
	public float HitZonePerfectMax;

	/// <summary>
	/// Checked against hero Z - enemy Z with no half-scale offset, on frames with no element
	/// chosen: an enemy here hurts the hero or, in horse mode, is killed.
	/// </summary>
	public float EnnemyZoneMin = 10;
	public float EnnemyZoneMax = 20;

	public float InvincibilityOnHitTime = 1.0f; 
	
	public GameObject PerfectPlane;
	public GameObject SpriteElementParentPlane;
	public float PerfectPlaneMaxScale = 2;
	public GameObject WeaponFx;
	public GameObject EnnemyHitFx;
	public GameObject EnnemyDeadFx;
	public GameObject HeroHitFx;
	/// <summary>
	/// Indexed by the integer value of the tapped PowerType, after a check against Length.
	/// </summary>
	public GameObject[] HeroSwingFx; // Fire Earth Light Neutral

	public GameObject HealthBonusOnObjectFx;
	public GameObject HealthBonusOnHeroFx;

	public GameObject MeshHorsePower;
	public GameObject HorseSpriteSheet;
	public GameObject HorseSpawnFx;
	public GameObject HorseDespawnFx;
	/// <summary>
	/// BringTheHorse sets the remaining time and Update counts it down; KillTheHorse runs once it
	/// reaches zero.
	/// </summary>
	public bool HorsePowerActive
	{
		get
		{
			return mHorsePowerTimeLeft > 0.0f;
		}
	}

	/// <summary>
	/// When true, Update ignores the consecutive-hit cap from Stats.
	/// </summary>
	public bool InfiniteSuccessiveHit = false; // Cheat mode
	public float HorsePowerDuration = 5.0f;
	public float HorsePowerSpeedFactor = 3.0f;
	private float mHorsePowerTimeLeft = 0.0f;


	public float GracePeriodGotWeapon = 2.0f;
	public float GracePeriodLevelup = 3.0f;
	/// <summary>
	/// While positive, Update kills every enemy on each unpaused frame; StartGracePeriod only
	/// extends it, keeping the larger of the remaining and the new period.
	/// </summary>
	private float mGracePeriodLeft = 0.0f;


	public float LifePointsMax = 10.0f;
	public float HorsePointsMax = 20.0f;


	public float Speed = 5;

	private UVAnimation mRunAnim;
	/// <summary>
	/// Filled from HitAnim1..HitAnim5 by name on the character sheet; a name that is not found
	/// leaves a null slot.
	/// </summary>
	UVAnimation[] mHitAnims = new UVAnimation[5];

	/// <summary>
	/// Counts swings toward Stats.GetCurrentMaxConsecutiveHits; it is reset only once the cap is
	/// reached and the character is back in the run clip.
	/// </summary>
	private int mConsecutiveHits = 0;

	/// <summary>
	/// Stored as a fraction of the screen size, 0..1 on each axis.
	/// </summary>
	Vector2 mTouchDownPosition = Vector2.zero;
	/// <summary>
	/// -1 means no swing played yet, so the first random pick is accepted.
	/// </summary>
	int mCurrentHitAnim = -1;

	float mInvincibleTime = 0.0f;

	private bool IsInvincible
	{
		get
		{
			return mInvincibleTime > 0.0f;
		}
	}

	/// <summary>
	/// Set as the character's completion delegate after a swing, so every layer returns to the run
	/// clip once the swing ends.
	/// </summary>
	private void AnimCompleteBackToIdle(Sprite s)
	{
		PlayOrContinueAnim(mRunAnim, null);
	}

	/// <summary>
	/// Set on the weapon and element layers, so their one-shot clip disappears when it ends instead
	/// of holding its last frame.
	/// </summary>
	private void AnimCompleteHideIt(Sprite s)
	{
		s.hidden = true;
	}

	/// <summary>
	/// Looks up the clip by name on each layer, so clips with the same name on the weapon and
	/// element sheets also get loopCycles -1.
	/// </summary>
	private void SetAnimLoops(UVAnimation anim)
	{
		foreach (Sprite sp in mSprites)
		{
			UVAnimation animLoop = sp.FindAnim(anim.name);
			if (animLoop != null)
			{
				animLoop.loopCycles = -1;
			}
		}
	}

	/// <summary>
	/// Needs a non-empty mSprites and a non-null anim. Clips are matched across layers by name: a
	/// layer that has one is shown and continues it, and a layer that lacks one is paused and
	/// hidden. Delegates are set before playing so they apply to the new clip.
	/// </summary>
	private void PlayOrContinueAnim(UVAnimation anim, Sprite.AnimCompleteDelegate del)
	{
		mSprites[0].SetAnimCompleteDelegate(del);
		
		for (int i = 1; i < mSprites.Length; i ++)
		{
			mSprites[i].SetAnimCompleteDelegate(AnimCompleteHideIt);
		}

		foreach (Sprite sp in mSprites)
		{
			UVAnimation animSp = sp.FindAnim(anim.name);
			if (animSp != null)
			{
				sp.hidden = false;
				sp.PlayOrContinueAnim(animSp);
			}
			else
			{
				sp.PauseAnim();
				sp.hidden = true;
			}
		}
	}

	/// <summary>
	/// Same steps as PlayOrContinueAnim, except that each layer restarts the clip with PlayAnim;
	/// this lets repeated swings replay from the start.
	/// </summary>
	private void PlayAnim(UVAnimation anim, Sprite.AnimCompleteDelegate del)
	{
		mSprites[0].SetAnimCompleteDelegate(del);
		
		for (int i = 1; i < mSprites.Length; i ++)
		{
			mSprites[i].SetAnimCompleteDelegate(AnimCompleteHideIt);
		}
		
		foreach (Sprite sp in mSprites)
		{
			UVAnimation animSp = sp.FindAnim(anim.name);
			if (animSp != null)
			{
				sp.hidden = false;
				sp.PlayAnim(animSp);
			}
			else
			{
				sp.PauseAnim();
				sp.hidden = true;
			}
		}
	}

	/// <summary>
	/// Takes sheet names from HeroWeaponDef for the current level; an empty name clears that layer,
	/// because LookCamera loads nothing for an empty name.
	/// </summary>
	public void LoadSpriteSheets()
	{
		// character
		string chrSpriteSheet = HeroWeaponDef.Instance.GetHeroSpriteSheet(Stats.CurrentLevel);
		mCharacterSprite = SpriteHero.ReloadSprite(chrSpriteSheet);
		
		// weapon
		string weaponSpriteSheet = HeroWeaponDef.Instance.GetWeaponSpriteSheet(Stats.CurrentLevel);
		mWeaponSprite = SpriteWeapon.ReloadSprite(weaponSpriteSheet);

		// element
		string elementSpriteSheet = HeroWeaponDef.Instance.GetElementSpriteSheet(Stats.CurrentLevel);
		mElementSprite = SpriteElement.ReloadSprite(elementSpriteSheet);

		LoadSpriteFromSheets();
	}

	/// <summary>
	/// If the character sprite is null, mSprites is still rebuilt but mHitAnims and mRunAnim keep
	/// their previous clips and nothing is played.
	/// </summary>
	public void LoadSpriteFromSheets()
	{
		// Moment to drag in the sprites
		System.Collections.Generic.List<Sprite> sps = new System.Collections.Generic.List<Sprite>();
		if ( mCharacterSprite != null)
		{
			sps.Add (mCharacterSprite);
		}
		if ( mWeaponSprite != null)
		{
			sps.Add (mWeaponSprite);
		}
		if ( mElementSprite != null)
		{
			sps.Add (mElementSprite);
		}
		mSprites = sps.ToArray();
		
		// Grab all the animations
		if ( mCharacterSprite != null)
		{
			mHitAnims[0] = mCharacterSprite.FindAnim(HitAnim1);
			mHitAnims[1] = mCharacterSprite.FindAnim(HitAnim2);
			mHitAnims[2] = mCharacterSprite.FindAnim(HitAnim3);
			mHitAnims[3] = mCharacterSprite.FindAnim(HitAnim4);
			mHitAnims[4] = mCharacterSprite.FindAnim(HitAnim5);
			mRunAnim = mCharacterSprite.FindAnim(RunAnim);
			if ( mWeaponSprite != null)
			{
				mRunAnim = mCharacterSprite.FindAnim(RunAnim);
			}
			SetAnimLoops(mRunAnim);
			PlayOrContinueAnim(mRunAnim, null);
		}
	}

	/// <summary>
	/// Loads the neutral look first, so the sprites and the run clip exist before any input. It
	/// then configures Stats and applies the distance and range bonuses.
	/// </summary>
	void Start()
	{
		LoadElementSpriteSheet(PowerType.Neutral);
		Stats.Configure(LifePointsMax, HorsePointsMax);
		Stats.Move(Stats.GetLevelBonusDistanceEffect(Stats.LevelBonusDistance));
		ApplyScaleToElement();
	}

	/// <summary>
	/// Adds to the zone fields instead of setting them, so each call widens the zones again.
	/// </summary>
	public void ApplyScaleToElement()
	{
		// Range
		float range = Stats.GetLevelBonusRangeEffect(Stats.LevelBonusRange);
		// With a range effect of 150: fBonus = (150 - 100) / 100 * 10 = 5, so HitZoneMax goes from
		// 10 to 15.
		float fBonus = (range - 100) / 100 * 10;
		HitZoneMax += fBonus;
		HitZonePerfectMax += fBonus;

		// PerfectPlaneScale
		float nMaxLevel = Stats.GetLevelBonusRangeEffect(5);
		// Scales the planes relative to the level-5 range effect: range 150 against a level-5
		// effect of 200 gives ratio 0.5 and scale 1 + (2 - 1) * 0.5 = 1.5; range 100 gives scale
		// 1.
		float ratio = (range - 100) / (nMaxLevel - 100);
		float scale = 1 + (PerfectPlaneMaxScale - 1) * ratio;
		PerfectPlane.transform.localScale = new Vector3(scale,scale,scale);
		SpriteElementParentPlane.transform.localScale = new Vector3(scale,scale,scale);
	}

	/// <summary>
	/// Simulate advances the system by 0.05 s so particles are already visible on this frame; the
	/// final Stop ends further emission, so the effect plays as a single burst.
	/// </summary>
	void PlayFx(ParticleSystem partSystem)
	{
		partSystem.Play();
		partSystem.Simulate(0.05f);
		partSystem.Play();
		partSystem.Stop();
	}
	
	/// <summary>
	/// If the object has CinematicPlayer children, stopping them is the only step; otherwise its
	/// particles are cleared and its audio stopped. A null object is ignored.
	/// </summary>
	void ClearFx(GameObject partSystemGo)
	{
		if (partSystemGo != null)
		{
			CinematicPlayer[] cines = partSystemGo.GetComponentsInChildren<CinematicPlayer>();
			if(cines != null && cines.Length > 0)
			{
				foreach(CinematicPlayer cine in cines)
				{
					cine.StopCine();
				}
			}
			else
			{
				ParticleSystem[] pss = partSystemGo.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in pss)
					ps.Clear();

				AudioSource[] soundEmitters = partSystemGo.GetComponentsInChildren<AudioSource>();
				foreach(AudioSource t in soundEmitters)
				{
					t.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Uses the same choice as ClearFx: cinematics start when present, otherwise every child
	/// particle system and audio source plays.
	/// </summary>
	void PlayFx(GameObject partSystemGo)
	{
		if (partSystemGo != null)
		{
			CinematicPlayer[] cines = partSystemGo.GetComponentsInChildren<CinematicPlayer>();
			if(cines != null && cines.Length > 0)
			{
				foreach(CinematicPlayer cine in cines)
				{
					cine.StartCine();
				}
			}
			else
			{
				ParticleSystem[] pss = partSystemGo.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in pss)
					PlayFx(ps);

				AudioSource[] soundEmitters = partSystemGo.GetComponentsInChildren<AudioSource>();
				foreach(AudioSource t in soundEmitters)
					t.Play();
			}
		}
	}

	/// <summary>
	/// Moves the single shared effect object, so several calls in one frame leave it at the last
	/// position given.
	/// </summary>
	void PlayFxAt(GameObject partSystemGo, Vector3 pos)
	{
		if (partSystemGo != null)
		{
			partSystemGo.transform.position = pos;
			PlayFx (partSystemGo);
		}
	}

	/// <summary>
	/// Lets Update reload the element sheet only when the tapped element differs from the one
	/// shown.
	/// </summary>
	private PowerType mLoadedPowerType = PowerType.Neutral;

	/// <summary>
	/// Enemies are cleared at once here and then on every unpaused frame until the period runs out.
	/// </summary>
	private void StartGracePeriod(float period)
	{
		mGracePeriodLeft = Mathf.Max(mGracePeriodLeft, period);
		Ennemy.KillAll();
	}

	// Use this for debug
	void OnDrawGizmos()
	{
		// Draws the same bands that the hit tests use; the offsets are subtracted from hero Z
		// because the tests subtract target Z. The hit zone is yellow at height 5, the perfect
		// zone green at 4 and the enemy zone red at 8.
		Gizmos.color = Color.green;
	
		float heroPositionZ = -0.5f * transform.localScale.z;
		Debug.DrawLine(transform.position + new Vector3(0, 5, heroPositionZ - HitZoneMin), transform.position + new Vector3(0, 5, heroPositionZ - HitZoneMax), Color.yellow);
		Debug.DrawLine(transform.position + new Vector3(0, 4, heroPositionZ - HitZonePerfectMin), transform.position + new Vector3(0, 4, heroPositionZ - HitZonePerfectMax), Color.green);
		Debug.DrawLine(transform.position + new Vector3(0, 8, -EnnemyZoneMin), transform.position + new Vector3(0, 8, -EnnemyZoneMax), Color.red);
	}
	
	/// <summary>
	/// Requires SpriteHero and SpriteElement to be assigned, since only SpriteWeapon is
	/// null-checked. The character and weapon sheet names are fixed, and only the element sheet
	/// depends on hitType.
	/// </summary>
	public void LoadElementSpriteSheet(PowerType hitType)
	{
		mLoadedPowerType = hitType;

		// character
		string chrSpriteSheet = "Hero_BigSword";
		mCharacterSprite = SpriteHero.ReloadSprite(chrSpriteSheet);
		
		// weapon
		string weaponSpriteSheet = "Weapon_BigSword";
		if (SpriteWeapon != null)
			mWeaponSprite = SpriteWeapon.ReloadSprite(weaponSpriteSheet);


		// element
		string elementSpriteSheet = string.Empty;
		// Electricity uses the sheet named with Light; any other type keeps the empty name, which
		// clears the element layer.
		if ( hitType == PowerType.Neutral)
		{
			elementSpriteSheet = "Element_BigSword_Neutral";
		}
		if ( hitType == PowerType.Earth)
		{
			elementSpriteSheet = "Element_BigSword_Earth";
		}
		if ( hitType == PowerType.Electricity)
		{
			elementSpriteSheet = "Element_BigSword_Light";
		}
		if ( hitType == PowerType.Fire)
		{
			elementSpriteSheet = "Element_BigSword_Fire";
		}

		mElementSprite = SpriteElement.ReloadSprite(elementSpriteSheet);
		
		LoadSpriteFromSheets();
	}



	/// <summary>
	/// Deactivating the three LookCamera objects makes them remove their sprites, and reactivating
	/// them in KillTheHorse loads fresh ones.
	/// </summary>
	private void BringTheHorse()
	{
		mHorsePowerTimeLeft = HorsePowerDuration;

		MeshHorsePower.SetActive(true);
		HorseSpriteSheet.SetActive(true);

		Stats.EmptyHorsePoints();
		Stats.SetHorseSpeedFactor(HorsePowerSpeedFactor);

		if ( SpriteElement != null )
			SpriteElement.gameObject.SetActive(false);
		if ( SpriteHero != null )
			SpriteHero.gameObject.SetActive(false);
		if ( SpriteWeapon != null )
			SpriteWeapon.gameObject.SetActive(false);

		PlayFx(HorseSpawnFx);
	}
	
	/// <summary>
	/// Clearing the timer first makes HorsePowerActive false before the sprites return. Restoring
	/// speed factor 1 undoes the horse speed, and KillAll clears enemies that reached the hero
	/// during the ride.
	/// </summary>
	private void KillTheHorse()
	{
		mHorsePowerTimeLeft = 0.0f;

		MeshHorsePower.SetActive(false);
		HorseSpriteSheet.SetActive(false);

		Stats.SetHorseSpeedFactor(1.0f);

		if ( SpriteElement != null )
			SpriteElement.gameObject.SetActive(true);
		if ( SpriteHero != null )
			SpriteHero.gameObject.SetActive(true);
		if ( SpriteWeapon != null )
			SpriteWeapon.gameObject.SetActive(true);

		// Back to running anim
		PlayOrContinueAnim(mRunAnim, null);
		PlayFx(HorseDespawnFx);

		Ennemy.KillAll();
	}

	void Update()
	{
		// A won game stops all input, movement and timers here.
		if ( Stats.IsWinGame )
		{
			return;
		}

		// These cheat keys work only in development builds.
		if (Debug.isDebugBuild)
		{
			if (Input.GetKey(KeyCode.R))
			{
				Stats.GainRunes(1000);
			}
			if (Input.GetKey(KeyCode.D))
			{
				Stats.Move(Time.deltaTime * 300.0f);
			}
			if (Input.GetKeyDown(KeyCode.T))
			{
				HeroHit();
			}
			if (Input.GetKeyDown(KeyCode.H))
			{
				Stats.GainHorsePoint(10);
			}
		}

		// Timers and movement run only while unpaused; input below is still read, so a tap can
		// unpause the game.
		if (!Stats.Paused)
		{
			if (mGracePeriodLeft > 0.0f)
			{
				mGracePeriodLeft -= Time.deltaTime;
				Ennemy.KillAll();
			}
			
			if(HorsePowerActive)
			{
				mHorsePowerTimeLeft -= Time.deltaTime;
				if (mHorsePowerTimeLeft <= 0.0f)
				{
					KillTheHorse();
				}
			}
			
			// Distance per frame is Speed times frame time times the global factor, e.g. 5 * 0.02
			// * 3 = 0.3 during a horse ride that sets the factor to 3.
			Stats.Move(Speed * Time.deltaTime * Stats.GlobalSpeedFactor);
		}
		
		int nbHitAnims = 5;
		int maxConsecutiveHits = Stats.GetCurrentMaxConsecutiveHits();
		
		// Half the hero's Z scale, negated, gives the offset used by every hit-zone test.
		float heroPositionZ = -0.5f * transform.localScale.z;

		// Hit with at least one finger
		PowerType typeTapped = PowerType.None;
		// Number keys pick an element directly; a touch that begins or a left click is resolved by
		// a raycast.
		if (((Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began)))
			|| Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Mouse0) )
		{
			if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				typeTapped = PowerType.Neutral;
			}
			if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				typeTapped = PowerType.Earth;
			}
			if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				typeTapped = PowerType.Electricity;
			}
			if (Input.GetKeyDown(KeyCode.Alpha4))
			{
				typeTapped = PowerType.Fire;
			}
			
			if ((Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began)) 
			    || Input.GetKeyDown(KeyCode.Mouse0) 
			    )
			{
				// The ray starts at the mouse on a click, else at the touch.
				Vector3 pos = Vector3.zero;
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
				
				Ray cameraRay = Camera.main.ScreenPointToRay(pos);
				RaycastHit hit;
				if (Physics.Raycast(cameraRay, out hit))
				{
					// The name of the hit object, not its Unity tag, selects the action.
					string tag = hit.collider.gameObject.name;
					// Element planes and the horse plane are ignored during a horse ride, so
					// typeTapped stays None for them.
					if (!HorsePowerActive)
					{
						if (tag == "PlaneNeutral")
						{
							typeTapped = PowerType.Neutral;
						}
						if (tag == "PlaneEarth")
						{
							typeTapped = PowerType.Earth;
						}
						if (tag == "PlaneElectricity")
						{
							typeTapped = PowerType.Electricity;
						}
						if (tag == "PlaneFire")
						{
							typeTapped = PowerType.Fire;
						}
						
						// The game is unpaused first so the horse timer starts running right away.
						if (tag == "PlaneHorse" && Stats.HorseIsReady)
						{
							if (Stats.Paused)
							{
								Stats.PauseUnpause();
							}
							
							BringTheHorse();
						}
					}

					if (tag == "DebugDistance")
					{
						Stats.Move (100);
					}
					
					// Tapping an element plane while paused also unpauses, and the same tap goes
					// on to be processed as a swing.
					if (tag == "PlanePause" || (Stats.Paused && typeTapped != PowerType.None))
					{
						Stats.PauseUnpause();
					}
					
					if (tag == "DebugMoney")
					{
						Stats.GainRunes(100);
					}
				}
			}
		}

		if (typeTapped != PowerType.None)
		{
			// During a horse ride the sheets are not reloaded, because the sprite objects are
			// inactive.
			if (mLoadedPowerType != typeTapped && !HorsePowerActive)
			{
				LoadElementSpriteSheet(typeTapped);
			}

			// Remember where they touched
			if (Input.touchCount > 0)
			{
				mTouchDownPosition = Input.touches[0].position;
			}
			else
			{
				mTouchDownPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
			}
			// A tap at x 540 on a screen 1080 pixels wide is stored as 0.5.
			mTouchDownPosition.x /= Screen.width;
			mTouchDownPosition.y /= Screen.height;

			// Reset consecutive hit count if they aren't hitting a body
			if (mConsecutiveHits == maxConsecutiveHits &&
				mCharacterSprite.CurAnim == mRunAnim)
			{
				// The reset needs both conditions, so the swing that reached the cap must finish
				// and return to the run clip before a new combo can start.
				mConsecutiveHits = 0;
			}

			if (!HorsePowerActive)
			{
				// Horse mode skips swings entirely; past the cap, taps do nothing until the reset
				// above.
				if (mConsecutiveHits < maxConsecutiveHits || InfiniteSuccessiveHit)
				{
					Stats.Hit();
					mConsecutiveHits ++;
					
					// Pick a random hit anim that isn't what we just played
					int nextAnim;
					// Random.Range with int bounds never returns the upper bound, so picks are
					// 0..4; after 101 draws the loop gives up and may repeat the last clip.
					const int maxIterations = 100;
					int iter = maxIterations;
					do
					{
						nextAnim = Random.Range(0, nbHitAnims);
						if (iter-- == 0)
						{
							break;
						}
					} while (nextAnim == mCurrentHitAnim);
					mCurrentHitAnim = nextAnim;
					// All five HitAnim names must exist on the character sheet, because PlayAnim
					// reads the clip's name.
					UVAnimation hitAnim = mHitAnims[mCurrentHitAnim];
					
					PlayAnim(hitAnim, AnimCompleteBackToIdle);
					
					bool bSomethingHit = false;
					
					bool bBurstHit = false;
					bool bPerfectHit = false;
					bool bSimpleHit = false;
					// The first pass only decides whether any living enemy of the tapped element
					// is in the zone, and whether any is in the perfect band; it stops at the
					// first perfect one.
					foreach (Ennemy c in Ennemy.GlobalList)
					{
						if (c.IsLiving && c.PowerType == typeTapped)
						{
							float testZ = transform.position.z + heroPositionZ - c.gameObject.transform.position.z;
							if (testZ > HitZoneMin && testZ < HitZoneMax)
							{
								bSimpleHit = true;
								
								// Is there a bullseye?
								bool bPerfect = testZ > HitZonePerfectMin && testZ < HitZonePerfectMax;
								if (bPerfect)
								{
									bPerfectHit = true;
									break;
								}
							}
						}
					}
					
					// The second pass hits every matching enemy in the zone. Each one reports the
					// whole swing's bPerfectHit, so if one enemy is perfect, all are scored as
					// perfect.
					if (bSimpleHit)
					{
						foreach (Ennemy c in Ennemy.GlobalList)
						{
							if (c.IsLiving && c.PowerType == typeTapped)
							{
								float testZ = transform.position.z + heroPositionZ - c.gameObject.transform.position.z;
								if (testZ > HitZoneMin && testZ < HitZoneMax)
								{
									Stats.EnnemyHit(bPerfectHit, true);
									
									// A true result plays the death effect in addition to the hit
									// effect.
									bool hit = c.Hit(1.0f);
									if ( hit )
									{
										PlayFxAt(EnnemyDeadFx, c.gameObject.transform.position);
									}
									
									bSomethingHit = true;
									PlayFxAt(EnnemyHitFx, c.gameObject.transform.position);
								}
							}
						}
					}
					
					// Bonuses in the zone also count as hits, so a swing that only hits a bonus is
					// not scored as a miss.
					CheckBonusHit(ref bSomethingHit);
					
					// The level's particle object is found by name on every swing; an empty name
					// means the level has none.
					string particleName = HeroWeaponDef.Instance.GetParticleEffect( Stats.CurrentLevel );
					if (particleName != string.Empty)
					{
						GameObject particleFx = GameObject.Find( particleName );
						PlayFx( particleFx);
					}
					
					if ( (int) (typeTapped) < HeroSwingFx.Length )
					{
						GameObject weaponFx =  HeroSwingFx[(int) (typeTapped)];
						PlayFx( weaponFx);
					}
					
					if (bSomethingHit == false)
					{
						Stats.MissedHit();
					}
					else
					{
						PlayFx(WeaponFx);
					}
				}
			}
		}
		else // No touch input this frame
		{
			// Only the first living enemy found in the enemy zone is handled each frame, because
			// of the break below.
			if (!Stats.Paused)
			{
				foreach (Ennemy c in Ennemy.GlobalList)
				{
					if (c.IsLiving)
					{
						// The half-scale offset is left out here, unlike in the hit tests.
						float testZ = transform.position.z - c.gameObject.transform.position.z;
						if (testZ > EnnemyZoneMin && testZ < EnnemyZoneMax)
						{
							if (HorsePowerActive)
							{
								Stats.EnnemyHit(true, false);
								c.Kill();
								PlayFxAt(EnnemyDeadFx, c.gameObject.transform.position);
							}
							else if (!IsInvincible)
							{
								HeroHit();
							}
							break;
						}
					}
				}
			}

			if (HorsePowerActive)
			{
				// Bonuses are collected during a horse ride without any swing, so the hit flag is
				// not read.
				bool bBonusdummyBoolean = true;

				// Pop bonuses even when not scored
				CheckBonusHit(ref bBonusdummyBoolean);
			}
		}
		
		// Invincibility counts down only while unpaused.
		if (!Stats.Paused)
		{
			if (IsInvincible)
			{
				mInvincibleTime -= Time.deltaTime;
			}
		}
		
		Color ambientLightColor = RenderSettings.ambientLight;
		if (mInvincibleTime > 0.0f)
		{
			// The colour alternates every tenth of a second: at time 1.25 s, (int)(12.5) = 12 is
			// even, so the sprite is red.
			ambientLightColor = ((int)(Time.time * 10) % 2 == 0)? Color.red : Color.white;
		}
		if (mCharacterSprite != null)
		{
			// Outside invincibility, the sprite takes the scene's ambient light colour.
			mCharacterSprite.SetColor(ambientLightColor);
		}
	}
	
	/// <summary>
	/// Bonuses ignore element type: any living bonus in the hit zone is hit, and only Health
	/// bonuses give an effect here.
	/// </summary>
	public void CheckBonusHit(ref bool bHitSomething)
	{
		// Can we hit a bonus?
		float heroPositionZ = -0.5f * transform.localScale.z;
		foreach (Bonus c in Bonus.GlobalList)
		{
			if (c.IsLiving)
			{
				float testZ = transform.position.z + heroPositionZ - c.gameObject.transform.position.z;
				if (testZ > HitZoneMin && testZ < HitZoneMax)
				{
					if (c.Hit(1.0f))
					{
						if ( c.Type == BonusType.Health)
						{
							Stats.GainLife(c.BonusAmount);

							PlayFx(HealthBonusOnHeroFx);
							PlayFxAt(HealthBonusOnObjectFx, c.transform.position);
						}
					}
					// The flag is set even when Hit returns false, so a bonus that survives still
					// counts as something hit.
					bHitSomething = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the combo and starts the invincibility window, so the enemy-zone check in Update
	/// skips damage until it runs out.
	/// </summary>
	private void HeroHit()
	{
		Stats.PlayerHit();
		Stats.ResetComboHit();
		
		mInvincibleTime = InvincibilityOnHitTime;
		
		PlayFx(HeroHitFx);
	}
}
