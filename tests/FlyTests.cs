using System.Linq;
using UnityEngine;
using Xunit;

// Flies come by the weather, eat an ei on the lines until it is musikui, and die when the finger touches them.
public class FlyTests : RoundTest
{
	static GameObject WaitFor(string name, float seconds)
	{
		for (float t = 0; t < seconds && GameObject.Find(name) == null; t += 1f / 30f) Host.Step();
		return GameObject.Find(name);
	}

	[Fact]
	public void AFlyEatsAnEiUntilItIsMusikuiAndDiesWhenTouched()
	{
		StartRound();
		Dry();
		GameObject fly = WaitFor("Fly(Clone)", 60f);
		Assert.NotNull(fly);
		Assert.NotNull(WaitFor("NECOMUSI(Clone)", 15f));

		Vector3 at = Screen(fly.transform);
		Host.Press(at.x, at.y);
		Host.Step();
		Host.Release();
		Host.Step();
		Assert.True(fly == null);
		Assert.Contains("SE_FLY_TOUCH", Played("Effect"));
		Assert.Equal(0, GameManager.Instance.GetEnemySpawnManager().GetFlyCount());
		Restart();
		StartMainScene();
		Assert.Equal(1, StatisticsManager.Instance.GetKillFlyObjectCount());
	}

	// no fly comes in a thunderstorm
	[Fact]
	public void NoFlyComesInThunder()
	{
		StartRound(WeatherManager.WEATHER.WEATHER_THUNDER);
		Assert.Null(WaitFor("Fly(Clone)", 60f));
	}

	// a fly that finds no ei on the lines flies off the top of the screen and is gone
	[Fact]
	public void AFlyWithNoEiToEatFliesAway()
	{
		StartMainScene();
		GameObject fly = WaitFor("Fly(Clone)", 60f);
		Assert.NotNull(fly);
		Host.Run(6f);
		Assert.True(fly == null);
		Assert.Equal(0, GameManager.Instance.GetEnemySpawnManager().GetFlyCount());
	}
}
