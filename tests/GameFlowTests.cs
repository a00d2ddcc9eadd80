/*
 * Follows one session: level 0 loads the intro, a tap starts a run, the idle hero dies into the
 * upgrade screen, Continue returns to the level-1 intro without the loader, and pausing the
 * application requests quitting.
 */
using UnityEngine;
using Xunit;

public class GameFlowTests : SceneTest
{
	[Fact]
	public void IntroPlayDeadContinue()
	{
		Host.LoadLevel(0);
		Assert.True(Levels.Until(() => Find("IntroHUD(Clone)") != null, 1));
		Levels.Tap("IntroStartArrow");
		Assert.NotNull(Find("PlayHUD(Clone)"));
		Assert.Null(Find("IntroHUD(Clone)"));

		Assert.True(Levels.Until(() => Find("UpgradeHUD(Clone)") != null, 60));
		Assert.Null(Find("Hero(Clone)"));
		Assert.Null(Find("PlayHUD(Clone)"));
		Assert.Equal(0, Stats.LifePoints);

		Levels.Tap("ContinueBtn");
		Host.Step(Dt);
		Assert.NotNull(Find("IntroHUD(Clone)"));
		Assert.Null(Find("Loader"));
		Assert.Equal(1, Application.loadedLevel);

		Host.ApplicationPause(true);
		Assert.True(Host.QuitRequested);
	}
}
