using IDisposable = System.IDisposable;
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

	/// <summary>How far ahead of the hero's front face the object is, as the hit zone counts it.</summary>
	protected static float Ahead(Hero hero, Transform target)
	{
		return hero.transform.position.z - 0.5f * hero.transform.localScale.z - target.position.z;
	}

	/// <summary>Plays frames until a living enemy of that element is within the distances ahead.</summary>
	protected static Ennemy Coming(Hero hero, PowerType power, float min, float max)
	{
		Ennemy found = null;
		Levels.Until(() => (found = Ennemy.GlobalList.Find(e => e.IsLiving && e.PowerType == power
			&& Ahead(hero, e.transform) > min && Ahead(hero, e.transform) < max)) != null, 20);
		Assert.NotNull(found);
		return found;
	}

	protected static int Count<T>(string name) where T : Component
	{
		return System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name).Length;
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
