/*
 * Drives the game level frame by frame to check world behaviour: enemy motion, tinting, knockback,
 * death and leaving; spawners and their cleanup; the distance block's landscape and wave swaps;
 * speed growing with distance; ground bloc recycling; the best-distance map; small visual and
 * audio effects; the touch link; and the gizmo pass that also rebuilds the road mesh. The tests
 * read and change shared globals such as Stats and Ennemy.GlobalList directly. They rely on the
 * base class to reset the host and player prefs and to fail on any logged error.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
	[Fact]
	public void EnemiesMoveAreKnockedBackDieAndLeave()
	{
		Play();
		Assert.True(Levels.Until(() => Ennemy.GlobalList.Exists(e => e.PowerType == PowerType.Earth), 5));
		Ennemy earth = Ennemy.GlobalList.Find(e => e.PowerType == PowerType.Earth);
		// One more frame lets the enemy sheet mesh include the new enemy's quad.
		Host.Step(Dt);
		Mesh mesh = Find("Ennemy_Sheet").GetComponent<MeshFilter>().mesh;
		Assert.Contains(Color.green, mesh.colors);
		// With ambient use on, green (0,1,0) times ambient 0.5 gives the vertex color (0,0.5,0).
		earth.UseAmbientcolor = 1;
		RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
		float z = earth.transform.position.z;
		Host.Step(Dt);
		Assert.Contains(new Color(0, 0.5f, 0), mesh.colors);
		// The enemy moves 8 units per second times the global speed factor, so one frame covers 8
		// × Dt × factor, checked to two decimals.
		Assert.Equal(8 * Dt * Stats.GlobalSpeedFactor, earth.transform.position.z - z, 2);

		z = earth.transform.position.z;
		// The first hit leaves the enemy alive and pushes it back to a smaller z; the second
		// returns true and the object is gone a frame later.
		Assert.False(earth.Hit(1));
		Host.Step(Dt);
		Assert.True(earth.transform.position.z < z);
		Assert.True(earth.Hit(1));
		Host.Step(Dt);
		Assert.True(earth == null);

		// The enemy placed at z 39.9 is removed within 0.2 s, yet the dead count stays 1, so only
		// the killed enemy counts.
		Ennemy neutral = Ennemy.GlobalList[0];
		neutral.transform.position = new Vector3(0, -2, 39.9f);
		Host.Run(0.2f, Dt);
		Assert.True(neutral == null);
		Assert.Equal(1, Stats.EnnemyDeadCount);

		Assert.True(Levels.Until(() => Ennemy.GlobalList.Count > 0, 8));
		Ennemy.KillAll();
		Host.Step(Dt);
		Assert.Empty(Ennemy.GlobalList);
	}

	[Fact]
	public void SpawnersSpawnAndTakeTheirSpawnsAlong()
	{
		Intro();
		// Three trees exist at the intro and three more appear by 5.1 s; destroying Ground removes
		// all of them within one frame.
		Assert.Equal(3, Count<MeshRenderer>("Tree(Clone)"));
		Host.Run(5.1f, Dt);
		Assert.Equal(6, Count<MeshRenderer>("Tree(Clone)"));
		Object.Destroy(Find("Ground"));
		Host.Step(Dt);
		Assert.Equal(0, Count<MeshRenderer>("Tree(Clone)"));
	}

	[Fact]
	public void DistanceBlockSwapsLandscapeAndPlaysWaves()
	{
		Intro();
		// Lowering EndDist to 60 lets the later Stats.Move(60) reach the block's end.
		Find("DistanceBlock").GetComponent<DistanceBlock>().EndDist = 60;
		Host.Run(1, Dt);
		Assert.Null(Find("HideScreen(Clone)"));
		Assert.Null(Find("Wave(Clone)"));
		Levels.Tap("IntroStartArrow");
		// After the tap a wave appears within 1 s under the hide screen, and the landscape only
		// shows 0.6 s later.
		Assert.True(Levels.Until(() => Find("Wave(Clone)") != null, 1));
		Assert.NotNull(Find("HideScreen(Clone)"));
		Assert.Null(Find("Landscape(Clone)"));
		Host.Run(0.6f, Dt);
		GameObject landscape = Find("Landscape(Clone)");
		Assert.NotNull(landscape);
		GameObject first = Find("Wave(Clone)");
		Host.Run(0.5f, Dt);
		Assert.Null(Find("HideScreen(Clone)"));
		// No second hide screen comes within 6 s, the landscape stays the same object, and the
		// first wave has been replaced by a new one.
		Assert.False(Levels.Until(() => Find("HideScreen(Clone)") != null, 6));
		Assert.True(landscape == Find("Landscape(Clone)"));
		Assert.True(first == null);
		Assert.NotNull(Find("Wave(Clone)"));
		// Reaching EndDist keeps the landscape for one more frame, then removes it and the wave
		// within 0.6 s.
		Stats.Move(60);
		Host.Step(Dt);
		Assert.NotNull(Find("Landscape(Clone)"));
		Host.Run(0.6f, Dt);
		Assert.Null(Find("Landscape(Clone)"));
		Assert.Null(Find("Wave(Clone)"));
	}

	[Fact]
	public void SpeedGrowsWithDistanceUpToTheMax()
	{
		Play();
		GameObject effect = Find("SpeedEffect");
		Assert.Equal(-1, effect.GetComponent<ScrollingUVs>().uvAnimationRate.x, 1);
		// Moving to distance 125 gives a speed factor of 1.5, which the effect mirrors as a UV
		// rate of -1.5 and a tint red of 0.5.
		Stats.Move(125 - Stats.Distance);
		Host.Step(Dt);
		Assert.Equal(1.5f, Stats.GlobalSpeedFactor, 1);
		Assert.Equal(-1.5f, effect.GetComponent<ScrollingUVs>().uvAnimationRate.x, 1);
		Assert.Equal(0.5f, effect.renderer.material.GetColor("_TintColor").r, 1);
		// Any later distance is capped: the factor stops at 3.
		Stats.Move(5000);
		Host.Step(Dt);
		Assert.Equal(3, Stats.GlobalSpeedFactor);
	}

	[Fact]
	public void WorldScrollsAndRecyclesBlocs()
	{
		Intro();
		float clouds = Find("Clouds").transform.position.z;
		MeshRenderer[] before = Blocs();
		Host.Run(11.5f, Dt);
		// The clouds move one unit per second, so 11.5 s adds 11.5 to their z.
		Assert.Equal(clouds + 11.5f, Find("Clouds").transform.position.z, 1);
		MeshRenderer[] after = Blocs();
		Assert.Equal(3, after.Length);
		Assert.Single(before, b => b == null);
		// Exactly one old bloc is destroyed, and the new one is placed 55 units below the first
		// bloc's z.
		MeshRenderer fresh = Assert.Single(after, b => !System.Array.Exists(before, o => o == b));
		Assert.Equal(before[0].transform.position.z - 55, fresh.transform.position.z, 3);

		Levels.Tap("IntroStartArrow");
		Material speed = Find("SpeedEffect").renderer.material;
		Vector2 offset = speed.GetTextureOffset("_MainTex");
		Host.Step(Dt);
		// Once a run starts, the speed effect's texture offset moves toward smaller x each frame.
		Assert.True(speed.GetTextureOffset("_MainTex").x < offset.x);
	}

	static MeshRenderer[] Blocs()
	{
		return System.Array.FindAll(Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "GroundBloc(Clone)");
	}

	[Fact]
	public void MapMarksTheBestDistance()
	{
		// A stored best of 620 shows "620 m", puts the marker on the 500 object, and places the
		// text 0.5 behind it on z.
		PlayerPrefs.SetFloat("MaxDistance", 620);
		Intro();
		Assert.Equal("620 m", Levels.TextOf("MapText"));
		Assert.Equal(Find("500").transform.position, Find("Marker").transform.position);
		Assert.Equal(Find("500").transform.position + new Vector3(0, 0, -0.5f), Find("MapText").transform.position);
	}

	[Fact]
	public void SmallEffects()
	{
		Host.SetScreen(1920, 1080);
		Intro();
		Vector3 title = Find("IntroHUD(Clone)").transform.position + new Vector3(0, 5, 0);
		Assert.NotEqual(title, Find("Title").transform.position);
		Assert.InRange((Find("Title").transform.position - title).magnitude, 0.01f, 0.87f);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		float pitch = Find("Music").audio.pitch;
		Host.Step(Dt);
		Assert.NotEqual(pitch, Find("Music").audio.pitch);
		Assert.InRange(Find("Music").audio.pitch, 0.01f, 1.5f);
		Levels.Tap("IntroStartArrow");
		Host.Step(Dt);
		// At 1920 by 1080, (1.7778 - 1.3333) / 0.5271318 ≈ 0.843, so the pause plane sits at about
		// x 7.343.
		Assert.Equal(6.5f + (1920f / 1080 - 4f / 3) / 0.5271318f, Find("PlanePause").transform.localPosition.x, 3);
	}

	[Fact]
	public void LinkOpensOnTouch()
	{
		Intro();
		// A touch away from the link opens nothing; only a touch on its screen point sets the
		// opened URL.
		Host.Touch(TouchPhase.Began, new Vector2(512, 384));
		Host.Step(Dt);
		Assert.Null(Host.OpenedUrl);
		Host.Touch(TouchPhase.Began, Host.ScreenPoint(Find("CreditsLink")));
		Host.Step(Dt);
		Assert.Equal("http://www.google.com", Host.OpenedUrl);
	}

	[Fact]
	public void GizmoPassDrawsFrustumZonesAndQuads()
	{
		Hero hero = Play();
		Host.DrawGizmos(false);
		Assert.Equal(12 + 1 + 20, Gizmos.Lines.FindAll(l => l.color == Color.yellow).Count);
		Assert.Contains(Gizmos.Lines, l => l.color == Color.red && l.from == hero.transform.position + new Vector3(0, 8, 5));
		Assert.Contains(Gizmos.Lines, l => l.color == Color.green && l.to == hero.transform.position + new Vector3(0, 4, -7.5f));
		Assert.Contains(Gizmos.Lines, l => l.color == Color.gray);
		Assert.Contains(Gizmos.Lines, l => l.color == Color.blue);
		Assert.Single(Gizmos.Cubes);
		Mesh road = Find("Road").GetComponent<MeshFilter>().mesh;
		// Closed, the road has 21 vertex pairs forming 20 quads, so 20 × 6 = 120 indices; when
		// opened it has 11 pairs, and pair 20/21 is centred on P3.
		Assert.Equal(42, road.vertices.Length);
		Assert.Equal(120, road.triangles.Length);
		Assert.Equal(20, Gizmos.Spheres.Count);
		Find("Road").GetComponent<CatmulTest>().Closed = false;
		Host.DrawGizmos(false);
		Assert.Equal(22, road.vertices.Length);
		Assert.Equal(Find("P3").transform.position, (road.vertices[20] + road.vertices[21]) * 0.5f);
		// With true passed, the pass leaves no cubes.
		Host.DrawGizmos(true);
		Assert.Empty(Gizmos.Cubes);
	}
}
