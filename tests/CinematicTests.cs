/*
 * Checks the cinematic timeline: a run's spawned wave fires its blocs at set times, lone blocs can
 * end the run, and a bare Cinematic driven by explicit times fires each bloc once in its window
 * and eases moves, which Reset rearms.
 */
using UnityEngine;
using Xunit;

public class CinematicTests : SceneTest
{
	[Fact]
	public void WaveCinematicFiresItsBlocsInTime()
	{
		Play();
		Assert.True(Levels.Until(() => Find("Wave(Clone)") != null, 1));
		Transform wave = Find("Wave(Clone)").transform;
		Transform banner = wave.FindChild("Banner");
		GameObject sparks = wave.FindChild("Sparks").gameObject;
		Host.Step(Dt);
		Assert.True(banner.renderer.enabled);
		Assert.False(Find("Banner").renderer.enabled);
		Assert.False(sparks.GetComponent<ParticleSystem>().isPlaying);
		float y = banner.localPosition.y;
		Host.Run(0.3f, Dt);
		Assert.True(sparks.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(sparks.audio.isPlaying);
		Assert.True(banner.localPosition.y > y);
		Assert.Empty(Ennemy.GlobalList);
		Host.Run(0.9f, Dt);
		// The enemy arrives during this 0.9 of run, after none existed at 0.3; by 1.7 in all the
		// banner is hidden and rests at local y 5.
		Assert.Single(Ennemy.GlobalList);
		Host.Run(0.5f, Dt);
		Assert.False(banner.renderer.enabled);
		Assert.InRange(banner.localPosition.y, 4.99f, 5);
	}

	[Fact]
	public void BlocsCanEndTheRun()
	{
		Play();
		Fire(CinematicBlocAction.KillHud);
		Host.Step(Dt);
		Assert.Null(Find("PlayHUD(Clone)"));
		Assert.NotNull(Find("Hero(Clone)"));
		Fire(CinematicBlocAction.WinGame);
		Host.Step(Dt);
		Assert.True(Stats.IsWinGame);
		Assert.Null(Find("Hero(Clone)"));
		Fire(CinematicBlocAction.RestartGame);
		Host.Step(Dt);
		Host.Step(Dt);
		Assert.NotNull(Find("IntroHUD(Clone)"));
		Assert.False(Stats.IsWinGame);
	}

	static void Fire(CinematicBlocAction action)
	{
		new CinematicBloc { Action = action }.Execute(-1, 0.1f);
	}

	[Fact]
	public void BlocsEaseAndFireOnceInTheirWindow()
	{
		CinematicBloc bloc = new CinematicBloc();
		// Rescale maps linearly and clamps: 5 in 0..10 gives 150 in 100..200, and 15, past the
		// range, stops at 200.
		Assert.Equal(150, bloc.Rescale(5, 0, 10, 100, 200));
		Assert.Equal(200, bloc.Rescale(15, 0, 10, 100, 200));
		Assert.Equal(-0.848f, bloc.EaseInValue(-0.5f, -1, 1), 3);
		Assert.Equal(-0.235f, bloc.EaseOutValue(-0.5f, -1, 1), 3);
		Assert.Equal(0, bloc.EaseInOutValue(0, -1, 1), 5);
		Assert.Equal(-1, bloc.EaseInOutValue(-1, -1, 1), 5);

		GameObject target = new GameObject("Target");
		target.AddComponent<MeshRenderer>().enabled = false;
		Cinematic cinematic = new Cinematic();
		cinematic.Blocs = new[] {
			new CinematicBloc { Action = CinematicBlocAction.Show, StartTime = 1, Target = target },
			new CinematicBloc { Action = CinematicBlocAction.MoveX, StartTime = 2, Duration = 4, Target = target },
		};
		// At time 1, equal to the Show bloc's StartTime, nothing has fired; at 1.5 it has, and
		// once hidden by hand it stays hidden at 3, so each bloc fires once until Reset.
		cinematic.Execute(1);
		Assert.False(target.renderer.enabled);
		cinematic.Execute(1.5f);
		Assert.True(target.renderer.enabled);
		target.renderer.enabled = false;
		cinematic.Execute(3);
		Assert.False(target.renderer.enabled);
		// Time 3 is a quarter through MoveX's 2..6 window, giving x -0.5; at 6.5, past the window,
		// x rests at 1.
		Assert.Equal(-0.5f, target.transform.localPosition.x);
		cinematic.Execute(6.5f);
		Assert.Equal(1, target.transform.localPosition.x);
		cinematic.Reset();
		cinematic.Execute(1.5f);
		Assert.True(target.renderer.enabled);
	}
}
