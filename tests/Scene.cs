using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's game level anew on the stand-in, and fails on any error the
/// scripts logged or threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected const float Dt = Levels.FrameTime;

	protected SceneTest()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Levels.Register();
	}

	/// <summary>The game level, on the intro screen.</summary>
	protected void Intro()
	{
		Host.LoadLevel(1);
		Host.Run(0.1f, Dt);
	}

	/// <summary>The game level, a run under way.</summary>
	protected Hero Play()
	{
		Intro();
		Levels.Tap("IntroStartArrow");
		Host.Step(Dt);
		return Find("Hero(Clone)").GetComponent<Hero>();
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static void Key(KeyCode key)
	{
		Host.KeyDown(key);
		Host.Step(Dt);
		Host.KeyUp(key);
		Host.Step(Dt);
	}

	public void Dispose()
	{
		Assert.Empty(Host.Errors);
	}
}
