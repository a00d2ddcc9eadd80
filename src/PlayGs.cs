/*
 * Game state that copies the hero, bonus spawner, HUD and start hide screen prefabs into private
 * fields when BeginGs runs. UpdateGs removes the hide screen once its countdown expires, and EndGs
 * or GameWin destroys the copies. Instance points to the most recently begun state.
 */
using UnityEngine;

public class PlayGs : GameState {
	
	public static PlayGs Instance;
	
	public Texture BackgroundTex;
	public Rect BackgroundRc = new Rect(0,0,64,64);
	
	public Rect KilledEnnemiesRc = new Rect(0,0 ,64,64);	
	
	public Rect ComboHitRc = new Rect(0,0 ,64,64);
	
	public Rect DistanceRc = new Rect(0,0 ,64,64);
	
	public GameObject Hero;
	private GameObject mHero;
	
	public GameObject HUD;
	private GameObject mHUD;
	
	public GameObject BonusSpawner;
	private GameObject mBonusSpawner;	
	
	public GameObject GameStartHideScreen;
	private GameObject mGameStartHideScreen;
	public float GameStartHideScreenDuration = 1.0f;
	/// <summary>
	/// Countdown for the hide screen; it stays at zero when no prefab is set, so UpdateGs skips it.
	/// </summary>
	private float mGameStartHideScreenDuration;
		
	public void  GameWin() {		
		KillHud();
		KillHero();
		KillBonusSpawner();
		Ennemy.KillAll();
	}
	
	/// <summary>
	/// Each Kill method nulls its field after destroying, so calling it twice, as GameWin followed
	/// by EndGs does, is harmless.
	/// </summary>
	public void KillHud() {
		if (mHUD != null) {
			Destroy(mHUD);
			mHUD = null;
		}
	}
	
	public void KillHero() {
		if (mHero != null) {
			Destroy(mHero);
			mHero = null;
		}		
	}
	
	public void KillBonusSpawner() {
		if (mBonusSpawner != null) {
			Destroy(mBonusSpawner);
			mBonusSpawner = null;
		}
	}
	
	public override void BeginGs() {
		
		Instance = this;
		
		if (Hero != null) {						
			mHero = (GameObject)Instantiate(Hero);
		}
	
		if (BonusSpawner != null) {
			mBonusSpawner = (GameObject)Instantiate(BonusSpawner);
		}
	
		if (HUD != null) {
			mHUD = (GameObject)Instantiate(HUD);
		}
	
		if (GameStartHideScreen != null) {
			mGameStartHideScreen = (GameObject)Instantiate(GameStartHideScreen);
			mGameStartHideScreenDuration = GameStartHideScreenDuration;
		}		
	}
	
	public override void UpdateGs() {
		if (mGameStartHideScreenDuration > 0) {
			mGameStartHideScreenDuration -= Time.deltaTime;
			// When the timer drops below zero, the object is destroyed and the value stays
			// negative, so the outer check stops further countdown.
			if (mGameStartHideScreenDuration < 0) {
				Destroy(mGameStartHideScreen);
				mGameStartHideScreen = null;
			}
		}
	}
	
	
	public override void DrawGs() {
		
	}
	
	public override void EndGs() {
		KillHero();
		KillHud();
		KillBonusSpawner();		
		if (mGameStartHideScreen != null) {
			Destroy(mGameStartHideScreen);
			mGameStartHideScreen = null;
		}		
	}			
}
