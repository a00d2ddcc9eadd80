/*
 * Registers two level builders with Host and, inside them, creates the game's objects in code.
 * Boot holds only a LevelLoader pointed at "Game". BuildGame builds the camera, GUI, sprite
 * sheets, scrolling ground, a scripted distance block and the game-state components, and hands HUD
 * and prefab objects to those states. Small helpers (Obj, Button, Text, Fx, Blank) make the plain
 * objects, so the coordinates they are given are local to the given parent. Tap, Until and TextOf
 * let a driver click objects by name, advance frames and read TextMesh text, using the exact names
 * given here.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's levels, built in code as Unity would load them from the scenes: a boot level whose
/// LevelLoader adds the game level, and the game level with its prefabs. Art is blank placeholders.
/// </summary>
public static class Levels
{
	/// <summary>
	/// One frame at 30 frames per second, about 0.033 s. Tap and Until step the host by this
	/// amount, so one simulated second is 30 steps.
	/// </summary>
	public const float FrameTime = 1.0f / 30.0f;

	/// <summary>
	/// BuildBoot's LevelLoader refers to the second builder by the name "Game", so the two strings
	/// must stay in step.
	/// </summary>
	public static void Register()
	{
		Host.AddLevel("Boot", BuildBoot);
		Host.AddLevel("Game", BuildGame);
	}

	static void BuildBoot()
	{
		LevelLoader loader = Obj("Loader", null, 0, 0, 0).AddComponent<LevelLoader>();
		loader.LevelToLoad = "Game";
		loader.LoadingTexture = new Texture { name = "Loading" };
	}

	static void BuildGame()
	{
		// The camera sits 10 units back on z from the origin the rest of the scene is built
		// around.
		GameObject cam = Obj("Main Camera", null, 0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraDebugger>();
		Obj("Light", null, 0, 10, 0).AddComponent<ChangeAmbientColor>().AmbientColor = Color.white;
		GameObject music = Obj("Music", null, 0, 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<PitchRandomizer>().PitchMax = 1.5f;
		Obj("Clouds", null, 0, 10, 50).AddComponent<AutoScroller>().Speed = 1;
		GameObject gui = Obj("Gui", null, 0, 0, 0);
		gui.AddComponent<OGui>();
		FontManager fonts = gui.AddComponent<FontManager>();
		fonts._SmallLabel = new GUIStyle();
		fonts._BigLabel = new GUIStyle();
		fonts._ColorWhite = Color.white;
		fonts._ColorYellow = Color.yellow;
		fonts._ColorBlack = Color.black;
		// The four children P0 to P3 are the corners of a 10 by 10 square on the road's local x-z
		// plane, at y 0, listed in order around it. CatmulTest is added alongside them.
		GameObject road = Obj("Road", null, 0, -3, 20);
		road.AddComponent<MeshFilter>();
		road.AddComponent<CatmulTest>();
		Obj("P0", road, -5, 0, -5);
		Obj("P1", road, 5, 0, -5);
		Obj("P2", road, 5, 0, 5);
		Obj("P3", road, -5, 0, 5);

		// HeroPrefab gives the Hero the same strings, Run and Hit1 to Hit5. The enemy sheet has a
		// single lowercase "run" animation.
		SpriteSheet("Hero_BigSword", "Run", "Hit1", "Hit2", "Hit3", "Hit4", "Hit5");
		SpriteSheet("Weapon_BigSword", "Run", "Hit1", "Hit2", "Hit3", "Hit4", "Hit5");
		// Adds four element sheets, Element_BigSword_Neutral, _Earth, _Light and _Fire, each with
		// the five hit animations and no Run.
		foreach (string element in new[] { "Neutral", "Earth", "Light", "Fire" })
			SpriteSheet("Element_BigSword_" + element, "Hit1", "Hit2", "Hit3", "Hit4", "Hit5");
		SpriteSheet("Ennemy_Sheet", "run");

		// The Trees spawner is parented to the ground bloc at local x 4 and lists the tree as its
		// only model. The Scroller gets the bloc as its only entry.
		GameObject tree = Host.Prefab("Tree");
		tree.AddComponent<MeshRenderer>();
		GameObject bloc = Host.Prefab("GroundBloc");
		// The bloc sits 3 units below the origin, the same height as the road.
		bloc.transform.position = new Vector3(0, -3, 0);
		bloc.AddComponent<MeshRenderer>();
		Obj("Trees", bloc, 4, 0, 0).AddComponent<Spawner>().Models = new[] { tree };
		Scroller scroller = Obj("Ground", null, 0, 0, 0).AddComponent<Scroller>();
		scroller.Blocs = new[] { bloc };

		BuildDistanceBlock();

		// All game-state components share one GameObject. GameLoop is told to start in IntroGs and
		// to use DeadGs as its dead state; PlayGs gets its hero and HUD below.
		GameObject game = Obj("Game", null, 0, 0, 0);
		GameLoop loop = game.AddComponent<GameLoop>();
		IntroGs intro = game.AddComponent<IntroGs>();
		PlayGs play = game.AddComponent<PlayGs>();
		DeadGs dead = game.AddComponent<DeadGs>();
		game.AddComponent<Stats>();
		HeroWeaponDef weapons = game.AddComponent<HeroWeaponDef>();
		weapons.Weapon = new[] { "BigSword", "Axe", "Spear" };
		weapons.Elements = new[] { "Neutral", "Earth", "Light" };
		weapons.Particles = new[] { "None", "Spark", "Flame", "Glow" };
		game.AddComponent<GlobalSpeedModifier>();
		loop.StartGameState = intro;
		loop.DeadGameState = dead;

		intro.HUD = IntroHud();
		play.Hero = HeroPrefab();
		play.HUD = PlayHud();
		play.BonusSpawner = BonusSpawner();
		play.GameStartHideScreen = Blank("StartScreen");
		dead.UpgradeHUD = UpgradeHud();
		// The confirm dialog gets its OK and Cancel buttons after it is handed to DeadGs. They are
		// children of that same object, 4 units apart on x.
		dead.ConfirmHUD = Host.Prefab("ConfirmHUD");
		Button("ConfirmOk", dead.ConfirmHUD, -2, 0, -2);
		Button("ConfirmCancel", dead.ConfirmHUD, 2, 0, -2);
	}

	/// <summary>
	/// Builds a single distance block for distances 1 to 100000. Its child Wave has a
	/// CinematicPlayer that plays a timed list of entries against the banner, the Sparks effect and
	/// two enemy prefabs.
	/// </summary>
	static void BuildDistanceBlock()
	{
		DistanceBlock block = Obj("DistanceBlock", null, 0, 0, 0).AddComponent<DistanceBlock>();
		block.StartDist = 1;
		block.EndDist = 100000;
		block.Landscape = Blank("Landscape");
		block.HideScreen = Blank("HideScreen");

		// Wave is a child of the block, and the banner and Sparks are children of Wave. This is
		// why the cinematic's FindChild lookups start from Wave.
		GameObject wave = Obj("Wave", block.gameObject, 0, 0, 0);
		GameObject banner = Obj("Banner", wave, 0, 3, 5);
		// The banner's renderer starts off. The first cinematic entry is a Show on it, and a Hide
		// follows at 1.5 s.
		banner.AddComponent<MeshRenderer>().enabled = false;
		// Sparks gets a ParticleSystem from Fx and an AudioSource here, before the cinematic looks
		// it up by name. The particle entry and the sound entry at 0.2 s both target this same
		// object. If it were renamed, FindChild would give null and reading .gameObject would
		// throw.
		Fx("Sparks", wave).AddComponent<AudioSource>();
		Cinematic cinematic = new Cinematic();
		// Each entry gives start time, duration, action and target. Only the MoveY entry sets ease
		// and positions: EaseOut with Pos1 3 and Pos2 5, where 3 is the banner's own starting
		// local y. The rest take Linear, -1 and 1 from Bloc's defaults. Enemy prefabs are built
		// inline: a Neutral one with 1 hp at 1 s and an Earth one with 2 hp at 3 s. The last entry
		// targets null at 6 s.
		cinematic.Blocs = new[] {
			Bloc(0, 0, CinematicBlocAction.Show, banner),
			Bloc(0.2f, 0, CinematicBlocAction.PlayParticle, wave.transform.FindChild("Sparks").gameObject),
			Bloc(0.2f, 0, CinematicBlocAction.PlaySound, wave.transform.FindChild("Sparks").gameObject),
			Bloc(0, 1.5f, CinematicBlocAction.MoveY, banner, CinematicBlocEase.EaseOut, 3, 5),
			Bloc(1.5f, 0, CinematicBlocAction.Hide, banner),
			Bloc(1, 0, CinematicBlocAction.SpawnEntity, EnnemyPrefab("EnnemyNeutral", PowerType.Neutral, 1)),
			Bloc(3, 0, CinematicBlocAction.SpawnEntity, EnnemyPrefab("EnnemyEarth", PowerType.Earth, 2)),
			Bloc(6, 0, CinematicBlocAction.Nothing, null),
		};
		wave.AddComponent<CinematicPlayer>().Cinematic = cinematic;
	}

	/// <summary>
	/// Packs one cinematic entry. Unless they are passed, Interpolation is Linear and Pos1 and Pos2
	/// are -1 and 1.
	/// </summary>
	static CinematicBloc Bloc(float start, float duration, CinematicBlocAction action, GameObject target,
		CinematicBlocEase ease = CinematicBlocEase.Linear, float pos1 = -1, float pos2 = 1)
	{
		return new CinematicBloc { StartTime = start, Duration = duration, Action = action, Target = target, Interpolation = ease, Pos1 = pos1, Pos2 = pos2 };
	}

	/// <summary>
	/// Every enemy prefab starts 2 units below the origin, moves at speed 8 and takes its colour
	/// from Ennemy.GetPowerColor for its element. Its SpriteManagerName is the exact name passed to
	/// SpriteSheet in BuildGame.
	/// </summary>
	static GameObject EnnemyPrefab(string name, PowerType power, float hp)
	{
		GameObject go = Host.Prefab(name);
		go.transform.position = new Vector3(0, -2, 0);
		go.AddComponent<LookCamera>().SpriteManagerName = "Ennemy_Sheet";
		Ennemy ennemy = go.AddComponent<Ennemy>();
		ennemy.PowerType = power;
		ennemy.MultiplyColor = Ennemy.GetPowerColor(power);
		ennemy.MaxHp = hp;
		ennemy.Speed = 8;
		return go;
	}

	static GameObject IntroHud()
	{
		GameObject hud = Host.Prefab("IntroHUD");
		// IntroRuneText starts as the literal "0". TutoScreen starts with its renderer off, and
		// Program reads that renderer after tapping TutorialIcon.
		Text("IntroRuneText", hud, 0, 4, "0");
		Button("IntroStartArrow", hud, 3, -2, 0);
		Button("TutorialIcon", hud, -3, -2, 0);
		Obj("TutoScreen", hud, 0, 0, -1).AddComponent<MeshRenderer>().enabled = false;
		Obj("Title", hud, 0, 5, 0).AddComponent<FuzzyMove>();
		Button("CreditsLink", hud, 6, -5, 0).AddComponent<OpenUrlButton>();
		// The map has three children named 0, 500 and 1000 at x -4, 0 and 4. The Marker starts at
		// x -4, level with the first; MapText sits one unit below the map, and TextOffset is -0.5.
		GameObject map = Obj("Map", hud, 0, 2, 0);
		Obj("0", map, -4, 0, 0);
		Obj("500", map, 0, 0, 0);
		Obj("1000", map, 4, 0, 0);
		Map mapCpt = map.AddComponent<Map>();
		mapCpt.CurrentPos = Obj("Marker", map, -4, 0, 0);
		mapCpt.PosText = Text("MapText", map, 0, -1, "");
		mapCpt.TextOffset = -0.5f;
		return hud;
	}

	static GameObject HeroPrefab()
	{
		GameObject go = Host.Prefab("Hero");
		// The hero stands at z 30, 2 units below the origin.
		go.transform.position = new Vector3(0, -2, 30);
		Hero hero = go.AddComponent<Hero>();
		hero.RunAnim = "Run";
		hero.HitAnim1 = "Hit1";
		hero.HitAnim2 = "Hit2";
		hero.HitAnim3 = "Hit3";
		hero.HitAnim4 = "Hit4";
		hero.HitAnim5 = "Hit5";
		// Hits count from 0 to 10, with perfect hits from 3 to 7, and the enemy zone is -5 to 0.
		// Program.Strike aims inside these: 3 to 7 for a perfect hit and 0.5 to 2.5 for a plain
		// one.
		hero.HitZoneMin = 0;
		hero.HitZoneMax = 10;
		hero.HitZonePerfectMin = 3;
		hero.HitZonePerfectMax = 7;
		hero.EnnemyZoneMin = -5;
		hero.EnnemyZoneMax = 0;
		// The hero, weapon and element sprites each get a LookCamera at the hero's origin. The
		// element sprite sits under its own parent plane, which the Hero also keeps.
		hero.SpriteHero = Obj("HeroSprite", go, 0, 0, 0).AddComponent<LookCamera>();
		hero.SpriteWeapon = Obj("WeaponSprite", go, 0, 0, 0).AddComponent<LookCamera>();
		hero.SpriteElementParentPlane = Obj("SpriteElementParentPlane", go, 0, 0, 0);
		hero.SpriteElement = Obj("ElementSprite", hero.SpriteElementParentPlane, 0, 0, 0).AddComponent<LookCamera>();
		hero.PerfectPlane = Obj("PerfectPlane", go, 0, 0, -5);
		hero.PerfectPlane.AddComponent<MeshRenderer>();
		hero.MeshHorsePower = Obj("MeshHorsePower", go, 0, 0, 0);
		hero.MeshHorsePower.AddComponent<MeshRenderer>();
		// The horse mesh and horse sprite sheet are built inactive, so GameObject.Find will not
		// see them until something activates them.
		hero.MeshHorsePower.SetActive(false);
		hero.HorseSpriteSheet = Obj("HorseSpriteSheet", go, 0, 0, 0);
		hero.HorseSpriteSheet.AddComponent<MeshRenderer>();
		hero.HorseSpriteSheet.AddComponent<SpriteSheetCs>();
		hero.HorseSpriteSheet.SetActive(false);
		hero.WeaponFx = Fx("WeaponFx", go);
		hero.EnnemyHitFx = Fx("EnnemyHitFx", go);
		hero.EnnemyDeadFx = Fx("EnnemyDeadFx", go);
		hero.HeroHitFx = Fx("HeroHitFx", go);
		hero.HealthBonusOnHeroFx = Fx("HealthBonusOnHeroFx", go);
		hero.HorseSpawnFx = Fx("HorseSpawnFx", go);
		// The swing effects are kept in the index order Fire, Light, Earth, Neutral.
		hero.HeroSwingFx = new[] { Fx("SwingFire", go), Fx("SwingLight", go), Fx("SwingEarth", go), Fx("SwingNeutral", go) };
		return go;
	}

	static GameObject PlayHud()
	{
		GameObject hud = Host.Prefab("PlayHUD");
		// The five element buttons sit in a row at y -4.5, 3 units apart from x -6 to 6. Program
		// taps them by these names.
		Button("PlaneNeutral", hud, -6, -4.5f, 0);
		Button("PlaneEarth", hud, -3, -4.5f, 0);
		Button("PlaneHorse", hud, 0, -4.5f, 0);
		Button("PlaneElectricity", hud, 3, -4.5f, 0);
		Button("PlaneFire", hud, 6, -4.5f, 0);
		// Pause sits top right, and AdaptToScreenRatio gets a RatioOffset of one unit on x.
		Button("PlanePause", hud, 6.5f, 4.5f, 0).AddComponent<AdaptToScreenRatio>().RatioOffset = new Vector3(1, 0, 0);
		Button("DebugDistance", hud, -6.5f, 2, 0);
		Button("DebugMoney", hud, -6.5f, 0, 0);
		Text("DistanceText", hud, 0, 5, "");
		Text("ComboText", hud, 0, 3, "");
		Text("NoPerfectText", hud, 0, 2, "");
		Text("RuneText", hud, 5, 5, "");
		Text("LifeText", hud, -5, 5, "");
		GameObject gauge = Obj("UiGaugeFill", hud, -5, 4, 0);
		Obj("Fill", gauge, 0, 0, 0).AddComponent<MeshRenderer>();
		Obj("UiGaugeHorse", hud, -5, 3.5f, 0);
		// Both horse particle effects are children of the gauge light and sit at its position.
		GameObject light = Obj("UiGaugeHorseLight", hud, -5, 3, 0);
		light.AddComponent<MeshRenderer>();
		Fx("HorseParticle", light);
		Fx("HorseParticle2", light);
		Obj("RuneDoubler", hud, 5, 4, 0).AddComponent<MeshRenderer>();
		Obj("PauseScreen", hud, 0, 0, -1).AddComponent<MeshRenderer>();
		// SpeedEffect sits one unit behind the HUD plane on z, with scrolling UVs and
		// AnimateWithSpeed.
		GameObject speed = Obj("SpeedEffect", hud, 0, 0, 1);
		speed.AddComponent<MeshRenderer>();
		speed.AddComponent<ScrollingUVs>();
		speed.AddComponent<AnimateWithSpeed>();
		return hud;
	}

	static GameObject BonusSpawner()
	{
		// The heal bonus has 1 hp and speed 8, like the enemies. The spawner takes it with a time
		// range of 4 to 8.
		GameObject bonus = Host.Prefab("HealBonus");
		bonus.transform.position = new Vector3(0, -2, 0);
		Bonus heal = bonus.AddComponent<Bonus>();
		heal.Type = BonusType.Health;
		heal.MaxHp = 1;
		heal.Speed = 8;
		GameObject go = Host.Prefab("BonusSpawner");
		SpawnBonus spawner = go.AddComponent<SpawnBonus>();
		spawner.Bonus = bonus;
		spawner.TimeMin = 4;
		spawner.TimeMax = 8;
		return go;
	}

	static GameObject UpgradeHud()
	{
		GameObject hud = Host.Prefab("UpgradeHUD");
		Text("RuneCount", hud, 0, 5, "");
		Text("LastRunDistance", hud, 0, 4, "");
		// Its text starts as the pattern "Start at {0} m", with the slot unfilled.
		Text("TXT_CheckPoint_Info", hud, 0, -3, "Start at {0} m");
		// Each bonus gets a column at x -5 + 5i, so Dist, Range and Life sit at -5, 0 and 5. In
		// each column the Level text is at y 2, the Price at y 1 and the button at y -1. Names are
		// built by appending, for example BonusLifeButton, which Program taps.
		string[] bonuses = { "BonusDist", "BonusRange", "BonusLife" };
		for (int i = 0; i < bonuses.Length; i++)
		{
			Text(bonuses[i] + "Level", hud, -5 + 5 * i, 2, "");
			Text(bonuses[i] + "Price", hud, -5 + 5 * i, 1, "");
			Button(bonuses[i] + "Button", hud, -5 + 5 * i, -1, 0);
		}
		Button("ContinueBtn", hud, 5, -4.5f, 0);
		Button("TEMP_ResetBtn", hud, -5, -4.5f, 0);
		return hud;
	}

	/// <summary>
	/// Gives animation i the two cells starting at 2i, at 10 frames per second. For Hero_BigSword,
	/// Run uses cells 0 and 1, Hit1 cells 2 and 3, and Hit5 cells 10 and 11. With no names, the
	/// sheet gets an empty animations array.
	/// </summary>
	static void SpriteSheet(string name, params string[] animationNames)
	{
		LinkedSpriteManager manager = Obj(name, null, 0, 0, 0).AddComponent<LinkedSpriteManager>();
		manager.animations = new UVAnimation[animationNames.Length];
		for (int i = 0; i < animationNames.Length; i++)
			manager.animations[i] = new UVAnimation { name = animationNames[i], firstCell = i * 2, cellCount = 2, framerate = 10 };
	}

	/// <summary>
	/// Sets the parent before the position, so x, y and z are local to the parent; with no parent
	/// they are world coordinates. Setting the parent afterwards would keep the object at world x,
	/// y, z instead.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// A button is a plain object with a renderer and a 2 by 2 by 0.2 box collider around its
	/// position.
	/// </summary>
	static GameObject Button(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = Obj(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
		return go;
	}

	/// <summary>
	/// Text objects always sit at local z 0, whatever the parent.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, float x, float y, string text)
	{
		TextMesh mesh = Obj(name, parent, x, y, 0).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// An effect sits at its parent's origin with a ParticleSystem.
	/// </summary>
	static GameObject Fx(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, 0, 0, 0);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static GameObject Blank(string name)
	{
		GameObject go = Host.Prefab(name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// The player's side: taps where an object shows, and waiting while the frames run.

	/// <summary>Clicks where the named object shows and plays the frames of the press and release.</summary>
	public static void Tap(string name)
	{
		// GameObject.Find sees only active objects, so a button under an inactive parent cannot be
		// found here.
		Host.Click(GameObject.Find(name));
		Host.Step(FrameTime);
		Host.Step(FrameTime);
	}

	/// <summary>Plays frames until the condition holds; false if it did not within the seconds.</summary>
	public static bool Until(Func<bool> condition, float seconds)
	{
		// Checks before each frame and once more after the loop, so a condition met on the last
		// frame still counts. With seconds 1 that is about 30 frames; summing FrameTime as a float
		// can shift the count by one. With seconds 0 or less, no frame runs and only the final
		// check is made.
		for (float t = 0; t < seconds; t += FrameTime)
		{
			if (condition())
				return true;
			Host.Step(FrameTime);
		}
		return condition();
	}

	public static string TextOf(string name)
	{
		GameObject go = GameObject.Find(name);
		// Returns null when no active object has the name. An object found without a TextMesh
		// would make reading its text throw.
		return go == null ? null : go.GetComponent<TextMesh>().text;
	}
}
