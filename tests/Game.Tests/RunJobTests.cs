/*
 * Each test drives the game with newline-separated command scripts passed to Play.Do (waits in
 * seconds, taps, swipes and show), then reads numbers from the returned screen text with
 * Play.Number or checks the player's position, static GameManager and PlayerAnimations flags,
 * MissionManager, or saved prefs. Runs begin with "wait 2", "tap play" and "wait 8" before
 * gameplay is checked. Where saved values matter, prefs are written between Play.StartReturning
 * and Play.Start with Play.PrefsFile, so the launched game reads them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The run's jobs, played through the host's scene and commands.</summary>
public class RunJobTests
{
	/// <summary>
	/// Looks the player up again on each call, so every assertion reads the position after the
	/// latest commands.
	/// </summary>
	static Vector3 Player() { return GameObject.FindGameObjectWithTag("Player").transform.position; }

	[Fact]
	public void LaunchShowsTheSavedTotalsOnTheMenu()
	{
		Play.StartReturning();
		PrefHelper.SetCoins(1500);
		PrefHelper.SetDiamond(2);
		PrefHelper.SetScore(777);
		Play.Start(1, Play.PrefsFile);
		string menu = Play.Do("wait 2\nshow");
		Assert.Equal(1500, Play.Number(menu, "coins"));
		Assert.Equal(2, Play.Number(menu, "diamonds"));
		Assert.Equal(777, Play.Number(menu, "score"));
		Assert.Contains("[play]", menu);
		// The missions waiting to load and the current missions must add up to two.
		Assert.Equal(2, PrefHelper.GetMissionNeedToBeLoaded() + PrefHelper.GetCurrentMissionCount());
	}

	[Fact]
	public void ARunStartsAfterTheIntroAndItsScoreAndRoadKeepComing()
	{
		Play.StartReturning();
		string first = Play.Do("wait 2\ntap play\nwait 8\nshow");
		Assert.DoesNotContain("[play]", first);
		string later = Play.Do("wait 2\nshow");
		// Two screens taken two seconds apart show that the score keeps rising during the run.
		Assert.True(Play.Number(later, "score") > Play.Number(first, "score"));
		Assert.True(Player().z > -9900f);
		// The two one-second screens are joined, so the pattern only has to appear on one of them.
		Assert.Matches("ahead: \\w+", Play.Do("wait 1\nshow") + Play.Do("wait 1\nshow"));
	}

	[Fact]
	public void SwipesChangeLanes()
	{
		Play.StartReturning();
		Play.Do("wait 2\ntap play\nwait 8\nswipe left\nwait 1");
		// One left swipe takes x below -2; the two right swipes that follow take it above 2, so
		// each swipe moves a single lane.
		Assert.True(Player().x < -2f);
		Play.Do("swipe right\nwait 1\nswipe right\nwait 1");
		Assert.True(Player().x > 2f);
	}

	[Fact]
	public void AnOilSpillSkidsTheRiderAgainOnceASideWheelieHasEnded()
	{
		Play.StartReturning(23);
		Play.Do("wait 2\ntap play\nwait 8\nwait 4.5\nswipe left\nswipe left\nwait 2.5");
		Assert.False(PlayerAnimations.isSideWheelie);
		Play.Do("wait 1");
		// No input comes after the wheelie ends, yet within one second x must rise above -2 again.
		Assert.True(Player().x > -2f);
	}

	[Fact]
	public void SwipeUpJumpsAgainInTheAirHigherAndJumpingOverACarCounts()
	{
		Play.StartReturning(5);
		Play.Do("wait 2\ntap play\nwait 8\nwait 7.5\nswipe up");
		float single = Player().y;
		Assert.True(single > 0.5f);
		// The second swipe up comes while the rider is still in the air and must lift y further
		// within 0.2 seconds.
		Play.Do("swipe up\nwait 0.2");
		Assert.True(Player().y > single);
		Play.Do("wait 3\ntap pause\ntap quit\nwait 5");
		// Mission 1 is stored as JSON; its "targets" list is read as Hashtables whose "completed"
		// values are ints.
		var targets = (System.Collections.ArrayList)MiniJsonExtensions.hashtableFromJson(PrefHelper.GetMissionValue(1))["targets"];
		Assert.Contains(targets.Cast<System.Collections.Hashtable>(), t => (string)t["type"] == "DO_JUMP_OVER_CAR" && (int)t["completed"] == 1);
	}

	[Fact]
	public void AWheelieKeptUpForSevenSecondsGivesAHundredCoins()
	{
		Play.StartReturning(5);
		int before = Play.Number(Play.Do("wait 2\ntap play\nwait 8\nshow"), "coins");
		// Nine rounds of "swipe down" plus 0.8 seconds keep the wheelie going for 7.2 seconds,
		// just past seven; ">=" allows for coins picked up along the way.
		string screen = Play.Do(string.Concat(System.Linq.Enumerable.Repeat("swipe down\nwait 0.8\n", 9)) + "show");
		Assert.True(Play.Number(screen, "coins") >= before + 100);
	}

	/// <summary>
	/// Shows the screen after every wheelie, so a Contains check passes if any of those screens
	/// matches.
	/// </summary>
	static string Wheelies(int count) { return string.Concat(System.Linq.Enumerable.Repeat("swipe down\nwait 0.8\nshow\n", count)); }

	[Fact]
	public void CoinsCountTwiceWithTheCoinDoubler()
	{
		Play.StartReturning(1);
		int plain = Play.Number(Play.Do("wait 2\ntap play\nwait 8\nwait 10\nshow"), "coins");
		Assert.True(plain > 0);
		Play.StartReturning(1);
		PrefHelper.setDoubleCoinActive();
		Play.Start(1, Play.PrefsFile);
		// Both runs use the same argument and timing, so with the doubler the count must be
		// exactly twice the plain one.
		Assert.Equal(2 * plain, Play.Number(Play.Do("wait 2\ntap play\nwait 8\nwait 10\nshow"), "coins"));
	}

	[Fact]
	public void ADiamondAndABoosterAreCollectedAndTheBoosterTimesOut()
	{
		Play.StartReturning(15);
		Assert.Contains("diamonds: 1", Play.Do("wait 2\ntap play\nwait 8\n" + Wheelies(9)));
		Play.StartReturning(7);
		string screen = Play.Do("wait 2\ntap play\nwait 8\n" + Wheelies(9));
		Assert.Contains("booster_time: ", screen);
		Assert.True(GameManager.gold_atv_active || GameManager.headphone_active || GameManager.shoe_active);
		// Twelve seconds later the booster timer must be gone and all three booster flags cleared.
		Assert.DoesNotContain("booster_time: ", Play.Do("wait 12\nshow"));
		Assert.False(GameManager.gold_atv_active || GameManager.headphone_active || GameManager.shoe_active);
	}

	[Fact]
	public void ABoosterRunningOutWhileACrashIsHandledStillLeadsToTheCrashScreen()
	{
		Play.StartReturning(89);
		PrefHelper.SetDiamond(1);
		Play.Start(89, Play.PrefsFile);
		Play.Do("wait 2\ntap play\nwait 8\n" + Wheelies(9) + "wait 8.55\nswipe left");
		Assert.Contains("[keep_going]", Play.Do("wait 2\nshow"));
	}

	[Fact]
	public void TheRampStuntGivesTwoHundredCoinsOnLanding()
	{
		Play.StartReturning(2);
		string screen = Play.Do("wait 2\ntap play\nwait 8\n" + Wheelies(8));
		Assert.Contains("stunt: STUNT COMPLETE! +200", screen);
		Assert.Contains("coins: 316", screen);
		Assert.Equal("DO_JUMP_OVER_CAR", MissionManager.instace.GetCurrentMissionType(1));
		Assert.Equal(0, MissionManager.instace.GetCurrentMissionDone(1));   // flying off the ramp is no jump over a car
	}

	[Fact]
	public void ACrashCostsOneDiamondToKeepGoingElseTheRunEnds()
	{
		Play.StartReturning();
		PrefHelper.SetDiamond(1);
		Play.Start(1, Play.PrefsFile);
		string crash = Play.Do("wait 2\ntap play\nwait 8");
		// Polls for up to thirty one-second steps until the keep-going offer appears.
		for (int i = 0; i < 30 && !crash.Contains("[keep_going]"); i++) crash = Play.Do("wait 1\nshow");
		Assert.Contains("[keep_going]", crash);
		Assert.Equal(1, Play.Number(crash, "keep_going_cost"));
		string going = Play.Do("tap keep_going\nwait 1\nshow");
		Assert.Contains("diamonds: 0", going);
		Assert.DoesNotContain("[keep_going]", going);
		Assert.True(Play.Number(Play.Do("wait 5\nshow"), "score") > Play.Number(going, "score"));
		// The only diamond has been spent, so after another 36 seconds the run must end on the
		// run-again screen.
		string over = Play.Do("wait 30\nwait 6\nshow");
		Assert.Contains("[run_again]", over);
	}
}
