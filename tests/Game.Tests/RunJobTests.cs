using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The run's jobs (J1–J9), played through the host's scene and commands.</summary>
public class RunJobTests
{
	static int Number(string screen, string name) { return int.Parse(Regex.Match(screen, "(?m)^" + name + ": (-?\\d+)").Groups[1].Value); }
	static Vector3 Player() { return GameObject.FindGameObjectWithTag("Player").transform.position; }

	[Fact]
	public void J1_LaunchShowsTheSavedTotalsOnTheMenu()
	{
		Play.StartReturning();
		PrefHelper.SetCoins(1500);
		PrefHelper.SetDiamond(2);
		PrefHelper.SetScore(777);
		Play.Start(1, Play.PrefsFile);
		string menu = Play.Do("wait 2\nshow");
		Assert.Equal(1500, Number(menu, "coins"));
		Assert.Equal(2, Number(menu, "diamonds"));
		Assert.Equal(777, Number(menu, "score"));
		Assert.Contains("[play]", menu);
		Assert.Equal(2, PrefHelper.GetMissionNeedToBeLoaded() + PrefHelper.GetCurrentMissionCount());
	}

	[Fact]
	public void J2_ARunStartsAfterTheIntroAndItsScoreAndRoadKeepComing()
	{
		Play.StartReturning();
		string first = Play.Do("wait 2\ntap play\nwait 8\nshow");
		Assert.DoesNotContain("[play]", first);
		string later = Play.Do("wait 2\nshow");
		Assert.True(Number(later, "score") > Number(first, "score"));
		Assert.True(Player().z > -9900f);
		Assert.Matches("ahead: \\w+", Play.Do("wait 1\nshow") + Play.Do("wait 1\nshow"));
	}

	[Fact]
	public void J3_SwipesChangeLanes()
	{
		Play.StartReturning();
		Play.Do("wait 2\ntap play\nwait 8\nswipe left\nwait 1");
		Assert.True(Player().x < -2f);
		Play.Do("swipe right\nwait 1\nswipe right\nwait 1");
		Assert.True(Player().x > 2f);
	}

	[Fact]
	public void J4_SwipeUpJumpsAndAgainInTheAirJumpsHigher()
	{
		Play.StartReturning();
		Play.Do("wait 2\ntap play\nwait 8\nswipe up");
		float single = Player().y;
		Assert.True(single > 0.5f);
		Play.Do("swipe up\nwait 0.2");
		Assert.True(Player().y > single);
	}

	[Fact]
	public void J5_AWheelieKeptUpForSevenSecondsGivesAHundredCoins()
	{
		Play.StartReturning(5);
		int before = Number(Play.Do("wait 2\ntap play\nwait 8\nshow"), "coins");
		string screen = Play.Do(string.Concat(System.Linq.Enumerable.Repeat("swipe down\nwait 0.8\n", 9)) + "show");
		Assert.True(Number(screen, "coins") >= before + 100);
	}
}
