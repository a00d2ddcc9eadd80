/*
 * Plays real runs through the scene host and checks what the player sees and keeps: intro and
 * tutorial, run setup and teardown, strikes, damage to death, the horse power, pausing, debug
 * keys, heal bonuses, the HUD, the upgrade shop and saved progress. Input comes as taps on named
 * planes, keys or raw touches, and time advances by Host.Run and Host.Step in steps of Dt.
 */
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
	[Fact]
	public void IntroShowsRunesAndTutorialThenStarts()
	{
		PlayerPrefs.SetInt("RuneCount", 77);
		Intro();
		Assert.Equal("77", Levels.TextOf("IntroRuneText"));
		// The first start tap only closes the tutorial; the hero appears on the second.
		Levels.Tap("TutorialIcon");
		Assert.True(Find("TutoScreen").renderer.enabled);
		Levels.Tap("IntroStartArrow");
		Assert.False(Find("TutoScreen").renderer.enabled);
		Assert.Null(Find("Hero(Clone)"));
		Levels.Tap("IntroStartArrow");
		Assert.NotNull(Find("Hero(Clone)"));
	}

	[Fact]
	public void RunIsSetUpAndTornDown()
	{
		Play();
		foreach (string name in new[] { "Hero(Clone)", "PlayHUD(Clone)", "BonusSpawner(Clone)", "StartScreen(Clone)" })
			Assert.NotNull(Find(name));
		Host.Run(1, Dt);
		Assert.Null(Find("StartScreen(Clone)"));
		// GameWin removes the hero, HUD and spawner within one step; one more step empties every
		// BigSword sprite sheet's mesh.
		PlayGs.Instance.GameWin();
		Host.Step(Dt);
		foreach (string name in new[] { "Hero(Clone)", "PlayHUD(Clone)", "BonusSpawner(Clone)" })
			Assert.Null(Find(name));
		Host.Step(Dt);
		foreach (SpriteManager sheet in Object.FindObjectsOfType<SpriteManager>())
			if (sheet.name.Contains("BigSword"))
				Assert.Empty(sheet.GetComponent<MeshFilter>().mesh.vertices);
	}

	[Fact]
	public void StrikesScorePerfectAndPlainHitsAndMisses()
	{
		Hero hero = Play();
		ParticleSystem weaponFx = Find("WeaponFx").GetComponent<ParticleSystem>();
		Ennemy neutral = Coming(hero, PowerType.Neutral, 4, 6);
		Levels.Tap("PlaneNeutral");
		// A perfect strike on a neutral enemy gives 2 runes, starts the perfect combo at 1 and
		// destroys the enemy, which then compares equal to null.
		Assert.Equal(2, Stats.RuneCount);
		Assert.Equal(1, Stats.EnnemyConsecutivePerfectCount);
		Assert.Equal(1, Stats.EnnemyDeadCount);
		Assert.True(neutral == null);
		Assert.True(Find("EnnemyDeadFx").GetComponent<ParticleSystem>().playCount > 0);
		Assert.StartsWith("Hit", hero.SpriteHero.Sprite.CurAnim.name);

		Ennemy earth = Coming(hero, PowerType.Earth, 8, 9.5f);
		float z = earth.transform.position.z;
		Key(KeyCode.Alpha2);
		// Alpha2 strikes with earth, as the sword sprite shows: a plain hit of one rune that
		// resets the combo and pushes the living enemy to lower z.
		Assert.Equal(3, Stats.RuneCount);
		Assert.Equal(0, Stats.EnnemyConsecutivePerfectCount);
		Assert.True(earth.IsLiving);
		Assert.True(earth.transform.position.z < z);
		Assert.Equal("Element_BigSword_Earth", hero.SpriteElement.SpriteManagerName);

		Host.Run(0.5f, Dt);
		Assert.Equal("Run", hero.SpriteHero.Sprite.CurAnim.name);
		int hits = Stats.HitCount, plays = weaponFx.playCount;
		// Tapping PlaneFire counts as a hit but plays no weapon effect and gains no rune.
		Levels.Tap("PlaneFire");
		Assert.Equal(hits + 1, Stats.HitCount);
		Assert.Equal(plays, weaponFx.playCount);
		Assert.Equal(3, Stats.RuneCount);

		Host.Run(0.5f, Dt);
		// A raw touch at the plane's screen position strikes like a tap, switching the sword back
		// to neutral.
		Host.Touch(TouchPhase.Began, Host.ScreenPoint(Find("PlaneNeutral")));
		Host.Step(Dt);
		Assert.Equal(hits + 2, Stats.HitCount);
		Assert.Equal("Element_BigSword_Neutral", hero.SpriteElement.SpriteManagerName);
	}

	[Fact]
	public void EnemiesInReachHurtTheHeroUntilDeath()
	{
		Play();
		Mesh heroMesh = Find("Hero_BigSword").GetComponent<MeshFilter>().mesh;
		Assert.Equal(3, Stats.LifePoints);
		Assert.True(Levels.Until(() => Stats.LifePoints < 3, 20));
		bool red = false;
		// The hero mesh must turn red at some frame before the second life is lost, and is white
		// again 0.2 later.
		Levels.Until(() => { red |= heroMesh.colors[0] == Color.red; return Stats.LifePoints < 2; }, 0.9f);
		Assert.True(red);
		Assert.Equal(2, Stats.LifePoints);
		Host.Run(0.2f, Dt);
		Assert.Equal(Color.white, heroMesh.colors[0]);
		Assert.True(Levels.Until(() => Find("UpgradeHUD(Clone)") != null, 30));
		Assert.Equal(3, Stats.PlayerHitCount);
	}

	[Fact]
	public void HorsePowerTramplesAndEnds()
	{
		Hero hero = Play();
		Key(KeyCode.H);
		Key(KeyCode.H);
		// Two H presses fill the horse gauge; DebugKeysAndPlanes shows one leaves it at half.
		Assert.True(Stats.HorseIsReady);
		Levels.Tap("PlaneHorse");
		Assert.True(hero.HorsePowerActive);
		Assert.True(hero.MeshHorsePower.activeSelf);
		Assert.False(hero.SpriteHero.gameObject.activeSelf);
		Assert.False(Stats.HorseIsReady);
		Assert.True(Stats.GlobalSpeedFactor >= 3);
		Key(KeyCode.Alpha2);
		// While the horse is active an enemy gets hit within 4, earning 2 runes, and no life is
		// lost.
		Assert.True(Levels.Until(() => Stats.EnnemyHitCount > 0, 4));
		Assert.Equal(2, Stats.RuneCount);
		Assert.Equal(3, Stats.LifePoints);
		Host.Run(5, Dt);
		Assert.False(hero.HorsePowerActive);
		Assert.False(hero.MeshHorsePower.activeSelf);
		Assert.True(hero.SpriteHero.gameObject.activeSelf);
		Assert.True(Stats.GlobalSpeedFactor < 2);
		Assert.Equal("Run", hero.SpriteHero.Sprite.CurAnim.name);
		// One strike more than the current consecutive-hit maximum still registers every hit after
		// the horse ends, each returning to the Run animation.
		int hits = Stats.HitCount, strikes = Stats.GetCurrentMaxConsecutiveHits() + 1;
		for (int i = 0; i < strikes; i++)
		{
			Key(KeyCode.Alpha1);
			Assert.StartsWith("Hit", hero.SpriteHero.Sprite.CurAnim.name);
			Assert.True(Levels.Until(() => hero.SpriteHero.Sprite.CurAnim.name == "Run", 2));
		}
		Assert.Equal(hits + strikes, Stats.HitCount);
	}

	[Fact]
	public void PauseStopsTheRun()
	{
		Play();
		Assert.True(Levels.Until(() => Ennemy.GlobalList.Count > 0, 3));
		Levels.Tap("PlanePause");
		Assert.True(Stats.Paused);
		Assert.NotNull(Find("PauseScreen"));
		Transform ennemy = Ennemy.GlobalList[0].transform, bloc = Find("GroundBloc(Clone)").transform;
		float distance = Stats.Distance, ennemyZ = ennemy.position.z, blocZ = bloc.position.z;
		// For 3 paused, the distance, the enemy and the ground bloc keep their values and no enemy
		// is added.
		Host.Run(3, Dt);
		Assert.Equal(distance, Stats.Distance);
		Assert.Equal(ennemyZ, ennemy.position.z);
		Assert.Equal(blocZ, bloc.position.z);
		Assert.Single(Ennemy.GlobalList);
		Levels.Tap("PlaneEarth");
		Assert.False(Stats.Paused);
		Assert.Null(Find("PauseScreen"));
		Assert.True(Stats.Distance > distance);
	}

	[Fact]
	public void DebugKeysAndPlanes()
	{
		Play();
		Host.KeyDown(KeyCode.R);
		Host.Step(Dt);
		Host.Step(Dt);
		Host.KeyUp(KeyCode.R);
		Host.Step(Dt);
		// R held across two steps leaves the rune count at 2000; DebugMoney later adds 100.
		Assert.Equal(2000, Stats.RuneCount);
		float distance = Stats.Distance;
		Key(KeyCode.D);
		Assert.True(Stats.Distance - distance >= 10);
		Key(KeyCode.T);
		Assert.Equal(2, Stats.LifePoints);
		Key(KeyCode.H);
		Assert.Equal(0.5f, Find("UiGaugeHorse").transform.localScale.x);
		distance = Stats.Distance;
		Levels.Tap("DebugDistance");
		Assert.True(Stats.Distance - distance >= 100);
		Levels.Tap("DebugMoney");
		Assert.Equal(2100, Stats.RuneCount);
	}

	[Fact]
	public void HealBonusesSpawnMoveAndHeal()
	{
		Intro();
		Find("DistanceBlock").GetComponent<DistanceBlock>().enabled = false;
		Levels.Tap("IntroStartArrow");
		Hero hero = Find("Hero(Clone)").GetComponent<Hero>();
		// With DistanceBlock disabled from the start, a heal bonus appears, moves to higher z each
		// step, and struck once Ahead gives under 9 it heals 3 to 4 and leaves Bonus.GlobalList.
		Assert.True(Levels.Until(() => Bonus.GlobalList.Count > 0, 8.5f));
		Bonus bonus = Bonus.GlobalList[0];
		float z = bonus.transform.position.z;
		Host.Step(Dt);
		Assert.True(bonus.transform.position.z > z);
		Assert.True(Levels.Until(() => Ahead(hero, bonus.transform) < 9, 10));
		Levels.Tap("PlaneNeutral");
		Assert.Equal(4, Stats.LifePoints);
		Assert.True(Find("HealthBonusOnHeroFx").GetComponent<ParticleSystem>().playCount > 0);
		Assert.Empty(Bonus.GlobalList);
	}

	[Fact]
	public void HudFollowsTheRun()
	{
		Intro();
		Find("Game").GetComponent<Stats>().PerfectRunesDoubler = 1;
		Levels.Tap("IntroStartArrow");
		Hero hero = Find("Hero(Clone)").GetComponent<Hero>();
		Host.Run(1.5f, Dt);
		Assert.Equal(string.Format("{0} / 10000 m", (int)Stats.Distance), Levels.TextOf("DistanceText"));
		Assert.Equal("3", Levels.TextOf("LifeText"));
		// After 1.5 of running the gauge fill is 0.3 wide and its tint is the same 30 percent
		// blend of black toward white.
		Assert.Equal(0.3f, Find("UiGaugeFill").transform.localScale.x);
		Assert.Equal(Color.Lerp(Color.black, Color.white, 0.3f), Find("Fill").renderer.material.GetColor("_TintColor"));
		Assert.False(Find("RuneDoubler").renderer.enabled);
		Assert.False(Find("UiGaugeHorseLight").renderer.enabled);
		Assert.Null(Find("HorseParticle"));

		float zoom = Find("ComboText").transform.localScale.x;
		Coming(hero, PowerType.Neutral, 4, 6);
		Levels.Tap("PlaneNeutral");
		Assert.Equal("Perfect x1", Levels.TextOf("ComboText"));
		Assert.True(Find("ComboText").transform.localScale.x > 2 * zoom);
		Assert.True(Find("RuneDoubler").renderer.enabled);
		Assert.Equal("2", Levels.TextOf("RuneText"));
		Host.Run(1, Dt);
		Assert.Equal(1.1f, Find("ComboText").transform.localScale.x, 1);

		Coming(hero, PowerType.Earth, 8, 9.5f);
		Levels.Tap("PlaneEarth");
		Assert.Equal("4", Levels.TextOf("RuneText"));
		Assert.Contains(Levels.TextOf("NoPerfectText"), Stats.NoPerfectWords);
		// A non-perfect earth hit adds 2 runes, clears the combo text and shows one of
		// Stats.NoPerfectWords, which clears after 1.
		Assert.Equal("", Levels.TextOf("ComboText"));
		Host.Run(1, Dt);
		Assert.Equal("", Levels.TextOf("NoPerfectText"));

		Key(KeyCode.H);
		Assert.Equal(0.55f, Find("UiGaugeHorse").transform.localScale.x, 3);
		Key(KeyCode.H);
		Assert.True(Find("UiGaugeHorseLight").renderer.enabled);
		Assert.NotNull(Find("HorseParticle2"));
	}

	[Fact]
	public void UpgradeShopSellsLevelsAndResets()
	{
		PlayerPrefs.SetInt("RuneCount", 100);
		PlayerPrefs.SetInt("TotalGainRuneCount", 300);
		PlayerPrefs.SetInt("LevelBonusRange", 5);
		Play();
		Key(KeyCode.T);
		Key(KeyCode.T);
		Key(KeyCode.T);
		Host.Step(Dt);
		Assert.Equal("100", Levels.TextOf("RuneCount"));
		Assert.Equal(string.Format("Your run : {0}m", (int)Stats.Distance), Levels.TextOf("LastRunDistance"));
		Assert.Equal("Start at 200 m", Levels.TextOf("TXT_CheckPoint_Info"));
		// With 100 runes, distance costing 200 is greyed with its collider off, range at 5/5 is
		// maxed and off, and life at 20 is affordable and white.
		Assert.Equal("0/5 200 5/5 max level ! 0/5 20", string.Join(" ", Levels.TextOf("BonusDistLevel"), Levels.TextOf("BonusDistPrice"),
			Levels.TextOf("BonusRangeLevel"), Levels.TextOf("BonusRangePrice"), Levels.TextOf("BonusLifeLevel"), Levels.TextOf("BonusLifePrice")));
		Assert.False(Find("BonusDistButton").GetComponent<BoxCollider>().enabled);
		Assert.Equal(Color.grey, Find("BonusDistButton").renderer.material.GetColor("_TintColor"));
		Assert.False(Find("BonusRangeButton").GetComponent<BoxCollider>().enabled);
		Assert.Equal(Color.white, Find("BonusLifeButton").renderer.material.GetColor("_TintColor"));

		Levels.Tap("BonusDistButton");
		Assert.Equal("100", Levels.TextOf("RuneCount"));
		Levels.Tap("BonusLifeButton");
		// Buying life level 1 takes 20 of 100 runes, raises the next price to 30 and saves both
		// values.
		Assert.Equal("80 1/5 30", string.Join(" ", Levels.TextOf("RuneCount"), Levels.TextOf("BonusLifeLevel"), Levels.TextOf("BonusLifePrice")));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelBonusLife"));
		Assert.Equal(80, PlayerPrefs.GetInt("RuneCount"));

		Levels.Tap("TEMP_ResetBtn");
		Assert.NotNull(Find("ConfirmHUD(Clone)"));
		Levels.Tap("ConfirmOk");
		Assert.Null(Find("ConfirmHUD(Clone)"));
		// Reset after confirming sets runes back to the 300 total ever gained and every level to
		// 0, so range costs 50 again.
		Assert.Equal("300 0/5 0/5 50", string.Join(" ", Levels.TextOf("RuneCount"), Levels.TextOf("BonusLifeLevel"), Levels.TextOf("BonusRangeLevel"), Levels.TextOf("BonusRangePrice")));
		Levels.Tap("ContinueBtn");
		Host.Step(Dt);
		Assert.Equal("300", Levels.TextOf("IntroRuneText"));
	}

	[Fact]
	public void SavedProgressSetsTheRun()
	{
		PlayerPrefs.SetInt("LevelBonusLife", 2);
		PlayerPrefs.SetInt("LevelBonusDistance", 1);
		PlayerPrefs.SetInt("LevelBonusRange", 5);
		PlayerPrefs.SetFloat("MaxDistance", 150);
		Hero hero = Play();
		// Life level 2 gives 7 life points against the 3 of an un-upgraded run; distance level 1
		// starts the run at 200 or more, matching the shop's "Start at 200 m".
		Assert.Equal(7, Stats.LifePoints);
		Assert.True(Stats.Distance >= 200);
		Assert.Equal(Stats.MaxDistance, PlayerPrefs.GetFloat("MaxDistance"));
		// Range level 5 sets the hit zone to 20, its perfect part to 17 and the perfect plane's x
		// scale to 2.
		Assert.Equal(20, hero.HitZoneMax);
		Assert.Equal(17, hero.HitZonePerfectMax);
		Assert.Equal(2, hero.PerfectPlane.transform.localScale.x);
		Key(KeyCode.R);
		Assert.Equal(1000, PlayerPrefs.GetInt("RuneCount"));
	}
}
