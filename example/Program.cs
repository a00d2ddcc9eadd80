/*
 * Drives one scripted session through Levels' public helpers. It registers the levels, seeds
 * PlayerPrefs with saved values, loads level 0, then alternates Tap, Until and Host.Step with
 * printed snapshots of the HUD texts. The return value is the exit code: 0 when Host recorded no
 * errors, otherwise 1 from Fail, which is also returned when the upgrade screen never appears.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the game's levels on the UnityEngine stand-in, boots them and plays
/// one scripted run with a player's clicks, printing what the screen shows as it goes.
/// </summary>
public static class Program
{
	public static int Main()
	{
		Host.Reset();
		Levels.Register();
		// A saved game from an earlier session.
		PlayerPrefs.SetInt("RuneCount", 40);
		PlayerPrefs.SetInt("TotalGainRuneCount", 40);
		PlayerPrefs.SetFloat("MaxDistance", 620);

		Host.LoadLevel(0);
		// Waits up to one second for the intro HUD, then runs one more frame before its texts are
		// read.
		Levels.Until(() => GameObject.Find("IntroRuneText") != null, 1);
		Host.Step(Levels.FrameTime);
		Say("intro", "runes " + Levels.TextOf("IntroRuneText") + ", map " + Levels.TextOf("MapText"));

		// The arrow is tapped twice. The tutorial state is printed after the icon tap and after
		// the first arrow tap, and the hero is awaited only after the second.
		Levels.Tap("TutorialIcon");
		Say("tutorial", "shown: " + GameObject.Find("TutoScreen").renderer.enabled);
		Levels.Tap("IntroStartArrow");
		Say("tutorial", "shown: " + GameObject.Find("TutoScreen").renderer.enabled);
		Levels.Tap("IntroStartArrow");
		Levels.Until(() => GameObject.Find("Hero(Clone)") != null, 1);
		Host.Step(Levels.FrameTime);
		Say("play", Hud());

		// Neutral and Earth are the only elements the distance block's cinematic spawns, so the
		// Fire tap below has no matching enemy from it.
		Strike("PlaneNeutral", PowerType.Neutral, 3, 7, "perfect hit");
		Strike("PlaneEarth", PowerType.Earth, 0.5f, 2.5f, "plain hit");
		Levels.Tap("PlaneFire");
		Say("miss", Hud());

		Levels.Tap("PlanePause");
		float distance = Stats.Distance;
		Host.Run(1, Levels.FrameTime);
		Say("paused", "screen shown: " + GameObject.Find("PauseScreen").activeSelf + ", distance still " + (Stats.Distance == distance));
		Host.Click(GameObject.Find("PlanePause"));
		Host.Run(0.1f, Levels.FrameTime);
		Say("unpaused", Hud());

		// Gives the run up to 120 seconds to reach the upgrade screen.
		if (!Levels.Until(() => GameObject.Find("UpgradeHUD(Clone)") != null, 120))
			return Fail("the hero did not die");
		Say("dead", Upgrades());

		Levels.Tap("BonusLifeButton");
		Say("bought", Upgrades());
		Levels.Tap("TEMP_ResetBtn");
		Say("reset", "confirm shown: " + (GameObject.Find("ConfirmHUD(Clone)") != null));
		Levels.Tap("ConfirmCancel");
		Say("reset", "confirm shown: " + (GameObject.Find("ConfirmHUD(Clone)") != null) + ", " + Upgrades());

		Levels.Tap("ContinueBtn");
		Levels.Until(() => GameObject.Find("IntroRuneText") != null, 1);
		Host.Step(Levels.FrameTime);
		Say("intro", "runes " + Levels.TextOf("IntroRuneText") + ", map " + Levels.TextOf("MapText"));
		return Host.Errors.Count == 0 ? 0 : Fail(Host.Errors.Count + " errors");
	}

	/// <summary>Waits for an enemy of that element to come within the zone ahead of the hero, and taps.</summary>
	static void Strike(string plane, PowerType power, float zoneMin, float zoneMax, string what)
	{
		Transform hero = GameObject.Find("Hero(Clone)").transform;
		// Distance ahead is hero z minus 0.5 minus enemy z, with strict bounds: a hero at z 30 and
		// an enemy at z 25 gives 4.5, inside 3 to 7. Only living enemies of the given element
		// count. After 20 seconds without one, nothing is tapped.
		Func<bool> inZone = () => Ennemy.GlobalList.Exists(e => e.IsLiving && e.PowerType == power
			&& hero.position.z - 0.5f - e.transform.position.z > zoneMin && hero.position.z - 0.5f - e.transform.position.z < zoneMax);
		if (!Levels.Until(inZone, 20))
		{
			Say(what, "no enemy came");
			return;
		}
		Levels.Tap(plane);
		Say(what, Hud());
	}

	static string Hud()
	{
		// TextOf gives null for a missing object, which string.Format writes as empty, so a
		// missing text shows as ''.
		return string.Format("distance '{0}', combo '{1}', word '{2}', runes {3}, life {4}",
			Levels.TextOf("DistanceText"), Levels.TextOf("ComboText"), Levels.TextOf("NoPerfectText"),
			Levels.TextOf("RuneText"), Levels.TextOf("LifeText"));
	}

	static string Upgrades()
	{
		return string.Format("runes {0}, distance {1} ({2}), range {3} ({4}), life {5} ({6}), '{7}', '{8}'",
			Levels.TextOf("RuneCount"), Levels.TextOf("BonusDistLevel"), Levels.TextOf("BonusDistPrice"),
			Levels.TextOf("BonusRangeLevel"), Levels.TextOf("BonusRangePrice"), Levels.TextOf("BonusLifeLevel"),
			Levels.TextOf("BonusLifePrice"), Levels.TextOf("TXT_CheckPoint_Info"), Levels.TextOf("LastRunDistance"));
	}

	static void Say(string step, string what)
	{
		// Time.time is right-aligned in six characters with two decimals, and the step name is
		// left-aligned in twelve. For example, 1.5 s prints as "[  1.50s] intro" plus padding.
		Console.WriteLine(string.Format("[{0,6:F2}s] {1,-12} {2}", Time.time, step, what));
	}

	/// <summary>
	/// Writes the reason and every host error to standard error, then returns 1, which Main passes
	/// on as the exit code.
	/// </summary>
	static int Fail(string why)
	{
		Console.Error.WriteLine("example failed: " + why);
		foreach (string e in Host.Errors)
			Console.Error.WriteLine(e);
		return 1;
	}
}
