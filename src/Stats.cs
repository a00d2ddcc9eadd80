/*
 * Holds one run's game state behind static accessors that read a single scene instance: life,
 * horse gauge, runes, distance, hit counters, pause and win flags, and bought upgrade levels.
 * Start registers the instance and loads saved progress from PlayerPrefs, and OnDestroy clears the
 * static fields so a new instance starts from defaults. Gameplay code calls the static event
 * methods such as EnnemyHit, PlayerHit, Move and GainRunes. These update the counters and write
 * rune and best-distance totals to PlayerPrefs at once. Each Update finds the pause screen if it
 * is not yet cached, then refreshes HUD objects looked up by name, easing text zoom and the life
 * gauge toward their targets.
 */
using UnityEngine;
using System;

public class Stats : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy; most static members dereference it, so they need a
	/// live Stats component.
	/// </summary>
	private static Stats Instance;
	private int mPlayerHitCount = 0;//the player got hit 
	private int mMissedHitCount = 0;//the player did miss an ennemi
	private int mEnnemyHitCount = 0;//the ennemi got hit 
	private int mRuneCount = 0;
	private int mTotalGainRuneCount = 0;
	private float mMaxDistance = 0;
	private int mEnnemyConsecutivePerfectCount = 0;
	private int mEnnemyDeadCount = 0;
	private int mHitCount = 0;
	
	/// <summary>
	/// Consecutive perfect hits needed before rune gains double; see RuneDoublerActive.
	/// </summary>
	public int PerfectRunesDoubler = 10;
	
	public delegate void Notification();
	public static Notification OnLevelUp;


	/// <summary>
	/// These starting values are replaced by Configure, which sets both maxima and starts life at a
	/// percentage of the life max.
	/// </summary>
	private float mLifePoints = 10.0f;
	/// <summary>
	/// Value drawn by the life gauge; UpdateComboText eases it toward mLifePoints each frame.
	/// </summary>
	private float mLifePointsDisplay = 10.0f;
	private float mLifePointsMax = 3.0f;
	private float mHorsePoints = 0.0f;
	private float mHorsePointsMax = 6.0f;
	private float mDistance = 0.0f;
	private int mCurrentLevel = 1;
	
	/// <summary>
	/// Multiplied together in GlobalSpeedFactor; both start at 1, so speed is unchanged until one
	/// is set.
	/// </summary>
	private float mGlobalSpeedFactor = 1.0f;
	private float mHorseSpeedFactor = 1.0f;
	
	private GameObject mGoPauseScreen;
	/// <summary>
	/// Price and effect tables are indexed by upgrade level 0 to 5; the life effect is a percent of
	/// max life, applied in Configure.
	/// </summary>
	public int[] LevelBonusLifePrice = {0, 20, 30, 60, 100, 150};
	public float[] LevelBonusLifeEffect = {30f, 50f, 70f, 80f, 90f, 100f};
	public int[] LevelBonusRangePrice = {0, 50, 100, 200, 500, 1000};
	public float[] LevelBonusRangeEffect = {100f, 120f, 140f, 160f, 180f, 200f};
	public int[] LevelBonusDistancePrice = {0, 200, 400, 800, 1500, 4000};
	public float[] LevelBonusDistanceEffect = {0f, 200f, 500f, 1000f, 2000f, 4000f};
	/// <summary>
	/// Bought upgrade levels, loaded from PlayerPrefs and used as indexes into the tables above.
	/// </summary>
	public static int LevelBonusDistance = 0;
	public static int LevelBonusRange = 0;
	public static int LevelBonusLife = 0;
	
	/// <summary>
	/// Static, so they do not depend on Instance; OnDestroy resets both.
	/// </summary>
	private static bool mPaused = false;
	private static bool mWinGame = false;

	public float MaxDisplayedDistance = 10000;
	
	// UI stuff
	public Color GaugeColor1 = Color.black;
	public Color GaugeColor2 = Color.white;
	/// <summary>
	/// Picked at random in EnnemyHit for a non-perfect hit, and shown while the no-perfect zoom
	/// stays above 0.1.
	/// </summary>
	public static string mLastNoPerfectWord;
	public static string[] NoPerfectWords = { "Good !", "Nice !", "Well done !" };
	
	// Public interface
	public static int GetLevelBonusLifePrice(int level)
	{
		if (level > 5)
			return -1;
		return Instance.LevelBonusLifePrice[level];
	}

	public static int GetLevelBonusDistancePrice(int level)
	{
		if (level > 5)
			return -1;
		return Instance.LevelBonusDistancePrice[level];
	}

	public static int GetLevelBonusRangePrice(int level)
	{
		if (level > 5)
			return -1;
		return Instance.LevelBonusRangePrice[level];
	}

	public static float GetLevelBonusLifeEffect(int level)
	{
		return Instance.LevelBonusLifeEffect[level];
	}

	public static float GetLevelBonusDistanceEffect(int level)
	{
		if (level > Instance.LevelBonusDistanceEffect.Length - 1)
			level = Instance.LevelBonusDistanceEffect.Length - 1;
		return Instance.LevelBonusDistanceEffect[level];
	}

	public static float GetLevelBonusRangeEffect(int level)
	{
		return Instance.LevelBonusRangeEffect[level];
	}
	
	/// <summary>
	/// Pausing forces 0, so anything scaled by this value stops; with no instance it returns a
	/// neutral 1. For example, global 1.0 and horse 1.5 give 1.5.
	/// </summary>
	public static float GlobalSpeedFactor
	{
		get { return Paused ? 0.0f : (Instance != null ? Instance.mGlobalSpeedFactor * Instance.mHorseSpeedFactor : 1.0f); }
	}
	
	public static void SetGlobalSpeedFactor(float f)
	{
		if (Instance != null)
			Instance.mGlobalSpeedFactor = f;
	}
	
	public static void SetHorseSpeedFactor(float f)
	{
		if (Instance != null)
			Instance.mHorseSpeedFactor = f;
	}
	
	public static void Configure(float lifeMax, float horseMax)
	{
		Instance.mLifePointsMax = lifeMax;
		Instance.mHorsePointsMax = horseMax;
		Instance.mLifePoints = Mathf.Round(GetLevelBonusLifeEffect(LevelBonusLife) / 100.0f * lifeMax);
		
		Instance.mLifePointsDisplay = 0.0f;
	}
	
	public static float Distance
	{
		get { return Instance != null ? Instance.mDistance : 0.0f; }
	}
	
	public static int EnnemyConsecutivePerfectCount
	{
		get { return Instance.mEnnemyConsecutivePerfectCount; }
	}
	
	public static int EnnemyHitCount
	{
		get { return Instance.mEnnemyHitCount; }
	}
	
	public static int HitCount
	{
		get { return Instance.mHitCount; }
	}
	
	public static int EnnemyDeadCount
	{
		get { return Instance.mEnnemyDeadCount; }
	}
	
	public static int PlayerHitCount
	{
		get { return Instance.mPlayerHitCount; }
	}
	
	public static int CurrentLevel
	{
		get { return Instance.mCurrentLevel; }
	}
	
	public static float LifePoints
	{
		get { return Instance.mLifePoints; }
	}
	
	public static int RuneCount
	{
		get { return Instance.mRuneCount; }
	}
	
	public static int TotalGainRuneCount
	{
		get { return Instance.mTotalGainRuneCount; }
	}
	
	public static float MaxDistance
	{
		get { return Instance.mMaxDistance; }
	}

	public static bool Paused
	{
		get { return mPaused; }
	}
	
	public static bool IsWinGame
	{
		get { return mWinGame; }
	}
	
	public static void WinGame()
	{
		mWinGame = true;
	}
	
	public static void PauseUnpause()
	{
		mPaused = !mPaused;
		Instance.mGoPauseScreen.SetActive(Paused);
	}
	
	public static void DrawQuad(Transform transform)
	{
		float h = -transform.lossyScale.y * 0.5f;
		float w = -transform.lossyScale.z * 0.5f;
		Vector3 c = transform.position;
		
		Gizmos.color = Color.white;
		Gizmos.DrawLine(c + new Vector3(0, h, -w), c + new Vector3(0, h, w));
		Gizmos.DrawLine(c + new Vector3(0, h, w), c + new Vector3(0, -h, w));
		Gizmos.DrawLine(c + new Vector3(0, -h, w), c + new Vector3(0, -h, -w));
		Gizmos.DrawLine(c + new Vector3(0, -h, -w), c + new Vector3(0, h, -w));
		Gizmos.color = Color.gray;
		Gizmos.DrawLine(c + new Vector3(0, -h, 0), c + new Vector3(0, h, 0));
		
	}
	
	public static void SpendRunes(int amount)
	{
		Instance.mRuneCount -= amount;
		PlayerPrefs.SetInt("RuneCount", Instance.mRuneCount);
	}
	
	public static void UpdateDistanceText()
	{
		GameObject goDistanceText = GameObject.Find("DistanceText");
		if (goDistanceText != null)
		{
			TextMesh textMesh = goDistanceText.GetComponent<TextMesh>();	
			textMesh.text = string.Format("{0} / {1} m", (int)Distance, (int)Instance.MaxDisplayedDistance);
		}
	}
	
	/// <summary>
	/// Extra zoom for the combo and no-perfect texts; EnnemyHit sets it to 2 and UpdateComboText
	/// decays it each frame.
	/// </summary>
	private static float msPerfectZoom = 0f;
	private static float msNoPerfectZoom = 0f;
	
	/// <summary>
	/// Base scale captured from the text object the first time it is found; 0 means it has not been
	/// captured yet.
	/// </summary>
	private static float mInitialPerfectTextZoom = 0f;
	private static float mInitialNoPerfectTextZoom = 0f;
	
	public static void UpdateComboText()
	{
		if (Paused)
			return;
		
		// Frame-time decay: at 60 fps each frame keeps about 92% (1 - 5/60), so a zoom of 2 falls
		// below 0.1 in about 35 frames.
		msPerfectZoom *= 1.0f - Time.deltaTime * 5.0f;
		msNoPerfectZoom *= 1.0f - Time.deltaTime * 5.0f;

		GameObject goPerfectText = GameObject.Find("ComboText");
		if (goPerfectText != null)
		{
			if (mInitialPerfectTextZoom == 0f)
				mInitialPerfectTextZoom = goPerfectText.transform.localScale.x;
			// Scale is base times (1 + zoom + combo bonus), where the combo bonus is 0.1 per
			// consecutive perfect, capped at 1.5 from 15 perfects on; 4 perfects right after a hit
			// give 1 + 2 + 0.4 = 3.4 times base.
			float ratio = 1.0f + msPerfectZoom;
			float comboRatio = Instance.mEnnemyConsecutivePerfectCount * 0.1f;
			if (comboRatio > 1.5f)
				comboRatio = 1.5f;
			ratio += comboRatio;
			ratio *= mInitialPerfectTextZoom;
			goPerfectText.transform.localScale = new Vector3(ratio, ratio, ratio);
			
			TextMesh textMesh = goPerfectText.GetComponent<TextMesh>();	

			if (Instance.mEnnemyConsecutivePerfectCount > 0)
				textMesh.text = string.Format("Perfect x{0}", Instance.mEnnemyConsecutivePerfectCount);
			else
				textMesh.text = string.Empty;

			// Looked up only inside the ComboText block, so it is not updated when ComboText is
			// absent.
			GameObject goNoPerfectText = GameObject.Find("NoPerfectText");
			if (goNoPerfectText != null)
			{
				if (mInitialNoPerfectTextZoom == 0f)
					mInitialNoPerfectTextZoom = goNoPerfectText.transform.localScale.x;

				TextMesh noPerfectTextMesh = goNoPerfectText.GetComponent<TextMesh>();
				
				// The word shows only while the zoom is above 0.1, so it disappears shortly after
				// a non-perfect hit.
				if (msNoPerfectZoom > 0.1f)
				{
					float scaleFactor = 1.0f + msNoPerfectZoom;
					scaleFactor *= mInitialNoPerfectTextZoom;
					goNoPerfectText.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
					noPerfectTextMesh.text = mLastNoPerfectWord;
				}
				else
					noPerfectTextMesh.text = string.Empty;
			}
		}
		
		GameObject goUiGaugeFill = GameObject.Find("UiGaugeFill");
		if (goUiGaugeFill != null)
		{
			// Lerps by 5*deltaTime, then snaps once within 0.1, so the display reaches the exact
			// value instead of approaching it forever.
			Instance.mLifePointsDisplay = Mathf.Lerp(Instance.mLifePointsDisplay, Instance.mLifePoints, Time.deltaTime * 5.0f);
			if (Mathf.Abs(Instance.mLifePointsDisplay - Instance.mLifePoints) < 0.1f)
				Instance.mLifePointsDisplay = Instance.mLifePoints;

			float lifeDisplay = Instance.mLifePointsDisplay;
			// Fill width and tint both follow the displayed life fraction: half life gives half
			// width and the colour midway between GaugeColor1 and GaugeColor2.
			float ratio = lifeDisplay / Instance.mLifePointsMax;
			goUiGaugeFill.transform.localScale = new Vector3(ratio, 1.0f, 1.0f);
			
			MeshRenderer mrFill = goUiGaugeFill.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
			Color newColor = Color.Lerp(Instance.GaugeColor1, Instance.GaugeColor2, lifeDisplay / Instance.mLifePointsMax);
			mrFill.material.SetColor("_TintColor", newColor);
		}
		
		GameObject goUiGaugeHorse = GameObject.Find("UiGaugeHorse");
		if (goUiGaugeHorse != null)
		{
			float ratio = Instance.mHorsePoints / Instance.mHorsePointsMax;
			goUiGaugeHorse.transform.localScale = new Vector3(ratio, 1.0f, 1.0f);
			
			// Exact equality holds at full because GainHorsePoint clamps the value to
			// mHorsePointsMax itself.
			bool horseHasMaxLevel = Instance.mHorsePoints == Instance.mHorsePointsMax;
			// Not null-checked, so the light object and both particle children must exist whenever
			// UiGaugeHorse does.
			GameObject gouiGaugeHorseLight = GameObject.Find("UiGaugeHorseLight");
			gouiGaugeHorseLight.GetComponent<Renderer>().enabled = horseHasMaxLevel;
			gouiGaugeHorseLight.transform.FindChild("HorseParticle").gameObject.SetActive(horseHasMaxLevel);
			gouiGaugeHorseLight.transform.FindChild("HorseParticle2").gameObject.SetActive(horseHasMaxLevel);
		}
		
		GameObject goRuneDoubler = GameObject.Find("RuneDoubler");
		if (goRuneDoubler != null)
			goRuneDoubler.renderer.enabled = RuneDoublerActive;
		
		GameObject goRuneText = GameObject.Find("RuneText");
		if (goRuneText != null)
		{
			TextMesh textMesh = goRuneText.GetComponent<TextMesh>();	
			textMesh.text = string.Format("{0}", RuneCount);
		}
		
		GameObject goLifeText = GameObject.Find("LifeText");
		if (goLifeText != null)
		{
			TextMesh textMesh = goLifeText.GetComponent<TextMesh>();	
			textMesh.text = string.Format("{0}", Instance.mLifePoints);
		}
	}
	
	// PUBLIC METHODS
	
	
	public static int GetCurrentMaxHitLevel()
	{
		return Mathf.Min(Instance.mCurrentLevel, 5);
	}
	
	/// <summary>
	/// Integer division: level 1 gives 2, level 4 gives 4, and level 5 also gives 4.
	/// </summary>
	public static int GetCurrentMaxConsecutiveHits()
	{
		return 2 + Instance.mCurrentLevel / 2;
	}

	public static void ResetComboHit()
	{
		if (Instance.mEnnemyConsecutivePerfectCount > 0)
			Instance.mEnnemyConsecutivePerfectCount = 0;
	}
	
	public static void ResetAllProgressAndStats()
	{
		PlayerPrefs.SetInt("LevelBonusDistance", 0);
		PlayerPrefs.SetInt("LevelBonusRange", 0);
		PlayerPrefs.SetInt("LevelBonusLife", 0);
		PlayerPrefs.SetInt("RuneCount", 0);
		PlayerPrefs.SetInt("TotalGainRuneCount", 0);
		PlayerPrefs.SetFloat("MaxDistance", 0);
		ReadProgressFromDisk();
	}
	
	public static void ReclaimAllCoinsAndResetProgress()
	{
		// Read before the reset wipes it; GainRunes then sets both balance and total to everything
		// ever earned, so earning 300 and spending 200 leaves 300 runes afterwards.
		int totalCoins = TotalGainRuneCount;
		ResetAllProgressAndStats();
		GainRunes(totalCoins);
	}

	public static void GainLife(float amount)
	{
		Instance.mLifePoints += amount;
		if (Instance.mLifePoints > Instance.mLifePointsMax)
			Instance.mLifePoints = Instance.mLifePointsMax;
	}
	
	public static void EmptyHorsePoints()
	{
		Instance.mHorsePoints = 0;
	}
	
	public static bool HorseIsReady
	{
		get { return Instance.mHorsePoints == Instance.mHorsePointsMax; }
	}
	
	public static void GainHorsePoint(float amount)
	{
		Instance.mHorsePoints += amount;
		if (Instance.mHorsePoints > Instance.mHorsePointsMax)
			Instance.mHorsePoints = Instance.mHorsePointsMax;
	}
	
	public static void MissedHit()
	{
		Instance.mMissedHitCount++;
	}
	
	public static void PlayerHit()
	{
		Instance.mPlayerHitCount++;
		if (Instance.mLifePoints > Instance.mLifePointsMax)//can't loose life if we have gain 
			Instance.mLifePoints = Instance.mLifePointsMax;
		// Each hit costs exactly one point; reaching 0 or less switches GameLoop to its dead
		// state.
		Instance.mLifePoints--;
		if (Instance.mLifePoints <= 0)
		{
			GameLoop.Instance.ChangeState(GameLoop.Instance.DeadGameState);
		}
	}
	
	public static void GainRunes(int amount)
	{
		Instance.mRuneCount += amount;
		Instance.mTotalGainRuneCount += amount;
		PlayerPrefs.SetInt("RuneCount", Instance.mRuneCount);
		PlayerPrefs.SetInt("TotalGainRuneCount", Instance.mTotalGainRuneCount);
	}
	
	public static bool RuneDoublerActive
	{
		// EnnemyHit checks this before incrementing the combo, so with the default of 10 the 11th
		// perfect hit in a row earns double.
		get { return Instance.mEnnemyConsecutivePerfectCount >= Instance.PerfectRunesDoubler; }
	}
	
	public static void EnnemyHit(bool perfect, bool gainHorse)
	{
		Instance.mEnnemyHitCount++;
		int factor = RuneDoublerActive ? 2 : 1;
		if (perfect)
		{
			GainRunes (2*factor);
			if (gainHorse)
				GainHorsePoint(1.0f);
			Instance.mEnnemyConsecutivePerfectCount ++;
			msPerfectZoom = 2.0f;
		}
		else
		{
			GainRunes (1*factor);
			mLastNoPerfectWord = NoPerfectWords[UnityEngine.Random.Range(0, NoPerfectWords.Length)];
			ResetComboHit();
			msNoPerfectZoom = 2.0f;
		}
	}
	
	public static void EnnemyDead()
	{
		Instance.mEnnemyDeadCount++;
	}
	
	public static void Hit()
	{
		Instance.mHitCount++;
	}
	
	public static void Move(float dist)
	{
		Instance.mDistance += dist;
		if(Instance.mDistance > Instance.mMaxDistance)
		{
			Instance.mMaxDistance = Instance.mDistance;
			PlayerPrefs.SetFloat("MaxDistance", Instance.mMaxDistance);
		}
		UpdateDistanceText();
	}

	public static void ReadProgressFromDisk()
	{
		LevelBonusDistance = PlayerPrefs.GetInt("LevelBonusDistance");
		LevelBonusRange = PlayerPrefs.GetInt("LevelBonusRange");
		LevelBonusLife = PlayerPrefs.GetInt("LevelBonusLife");
		Instance.mRuneCount = PlayerPrefs.GetInt("RuneCount");
		Instance.mTotalGainRuneCount = PlayerPrefs.GetInt("TotalGainRuneCount");	
		Instance.mMaxDistance = PlayerPrefs.GetFloat("MaxDistance");
	}

	void Start()
	{
		if (Instance != null)
		{
			Debug.LogError("Double stats instance");
			Debug.Break();
		}
		
		Instance = this;
		ReadProgressFromDisk();
	}
	
	void OnDestroy()
	{
		OnLevelUp = null;
		LevelBonusDistance = 0;
		LevelBonusRange = 0;
		LevelBonusLife = 0;
		mPaused = false;
		mWinGame = false;
		Instance = null;
	}
	
	void Update()
	{
		if (Instance != null && Instance.mGoPauseScreen == null)
		{
			Instance.mGoPauseScreen = GameObject.Find("PauseScreen");
			if (Instance.mGoPauseScreen != null)
				Instance.mGoPauseScreen.SetActive(false);
		}
		UpdateComboText();
	}
}
