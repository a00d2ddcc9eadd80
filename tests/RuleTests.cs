/*
 * Checks game rules mostly outside a full run: upgrade prices and caps, rune gains with the
 * perfect doubler, life and horse limits, the strict edge of the hero's hit zone, and how a UV
 * animation instance steps through frames when looping, reversing or playing backwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
	[Fact]
	public void StatsPricesCapsAndRuneDoubling()
	{
		Intro();
		Assert.Equal(150, Stats.GetLevelBonusLifePrice(5));
		Assert.Equal(-1, Stats.GetLevelBonusLifePrice(6));
		Assert.Equal(-1, Stats.GetLevelBonusRangePrice(6));
		Assert.Equal(-1, Stats.GetLevelBonusDistancePrice(6));
		Assert.Equal(4000, Stats.GetLevelBonusDistanceEffect(9));

		Find("Game").GetComponent<Stats>().PerfectRunesDoubler = 2;
		Stats.EnnemyHit(true, false);
		Stats.EnnemyHit(true, false);
		Stats.EnnemyHit(true, false);
		Stats.EnnemyHit(false, false);
		Stats.EnnemyHit(false, false);
		// With the doubler at 2, three perfect hits give 2, 2 and 4, then two plain hits give 2
		// and 1, 11 in all.
		Assert.Equal(2 + 2 + 4 + 2 + 1, Stats.RuneCount);
		Stats.SpendRunes(5);
		Assert.Equal(6, Stats.RuneCount);
		// Spending lowers RuneCount to 6 but leaves the total gained at 11.
		Assert.Equal(11, Stats.TotalGainRuneCount);

		Stats.Configure(10, 20);
		Stats.GainLife(50);
		Assert.Equal(10, Stats.LifePoints);
		Stats.PlayerHit();
		Assert.Equal(9, Stats.LifePoints);
		Stats.GainHorsePoint(25);
		Assert.True(Stats.HorseIsReady);
	}

	[Fact]
	public void HitZoneIsStrictAtItsBounds()
	{
		Hero hero = Play();
		Ennemy ennemy = Coming(hero, PowerType.Neutral, 11, 20);
		Levels.Tap("PlanePause");
		// Pausing first keeps the placed enemy still until the strike; at hero z minus 0.5 minus
		// HitZoneMax it is missed, and 0.1 closer it is hit, though not perfectly.
		ennemy.transform.position = new Vector3(0, -2, hero.transform.position.z - 0.5f - hero.HitZoneMax);
		Levels.Tap("PlaneNeutral");
		Assert.False(Stats.Paused);
		Assert.Equal(0, Stats.EnnemyHitCount);
		Levels.Tap("PlanePause");
		ennemy.transform.position = new Vector3(0, -2, hero.transform.position.z - 0.5f - hero.HitZoneMax + 0.1f);
		Levels.Tap("PlaneNeutral");
		Assert.Equal(1, Stats.EnnemyHitCount);
		Assert.Equal(0, Stats.EnnemyConsecutivePerfectCount);
	}

	[Fact]
	public void AnimInstanceLoopsAndReverses()
	{
		UVAnimation anim = new UVAnimation { frames = new Vector2[4], loopReverse = true };
		// Four frames reversing give 1, 2, 3, 2, 1, 0 and stop; one loop cycle replays 0 to 3
		// once; -1 loops until Walk's cap of 20.
		Assert.Equal(new[] { 1, 2, 3, 2, 1, 0 }, Walk(anim, new UVAnimInstance()));
		anim.loopReverse = false;
		anim.loopCycles = 1;
		Assert.Equal(new[] { 1, 2, 3, 0, 1, 2, 3 }, Walk(anim, new UVAnimInstance()));
		anim.loopCycles = -1;
		Assert.Equal(20, Walk(anim, new UVAnimInstance()).Length);
		anim.loopCycles = 0;
		UVAnimInstance reverse = new UVAnimInstance();
		reverse.PlayInReverse(anim);
		Assert.Equal(new[] { 2, 1, 0 }, Walk(anim, reverse));
		anim.loopCycles = 1;
		reverse.PlayInReverse(anim);
		Assert.Equal(new[] { 2, 1, 0, 3, 2, 1, 0 }, Walk(anim, reverse));
		UVAnimation single = new UVAnimation { frames = new Vector2[1], loopReverse = true, loopCycles = -1 };
		Assert.Equal(new int[20], Walk(single, new UVAnimInstance()));
	}

	static int[] Walk(UVAnimation anim, UVAnimInstance instance)
	{
		List<int> frames = new List<int>();
		Vector2 uv = Vector2.zero;
		while (frames.Count < 20 && instance.GetNextFrame(ref uv, anim))
			frames.Add(instance.curFrame);
		return frames.ToArray();
	}
}
