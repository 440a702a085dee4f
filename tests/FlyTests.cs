using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Flies come by the weather, eat an ei on the lines until it is musikui, and die when the finger touches them.
// A fly is tried once a check, 20 to 40 s apart, at the weather's chance.
public class FlyTests : RoundTest
{
	static GameObject WaitFor(string name, float seconds)
	{
		// Steps of 1/30 s until the object appears or the time runs out, giving null if it never
		// came.
		for (float t = 0; t < seconds && GameObject.Find(name) == null; t += 1f / 30f) Host.Step();
		return GameObject.Find(name);
	}

	[Fact]
	public void AFlyEatsAnEiUntilItIsMusikuiAndDiesWhenTouched()
	{
		StartRound();
		Dry();
		// 400 s holds at least ten checks 20 to 40 s apart, so a fly comes even at a low chance.
		GameObject fly = WaitFor("Fly(Clone)", 400f);
		Assert.NotNull(fly);
		Assert.NotNull(WaitFor("NECOMUSI(Clone)", 15f));

		Vector3 at = Screen(fly.transform);
		Host.Press(at.x, at.y);
		Host.Step();
		Host.Release();
		Host.Step();
		// A destroyed object equals null by Unity's ==, though the reference itself is not null.
		Assert.True(fly == null);
		Assert.Contains("SE_FLY_TOUCH", Played("Effect"));
		Assert.Equal(0, GameManager.Instance.GetEnemySpawnManager().GetFlyCount());
		Restart();
		StartMainScene();
		// Read after a restart, so the kill count must have been saved.
		Assert.Equal(1, StatisticsManager.Instance.GetKillFlyObjectCount());
	}

	// no fly comes in a thunderstorm
	[Fact]
	public void NoFlyComesInThunder()
	{
		StartRound(WeatherManager.WEATHER.WEATHER_THUNDER);
		Assert.Null(WaitFor("Fly(Clone)", 60f));
	}

	// in the rain a check brings a fly three times in ten: far fewer than one each 20 s
	[Fact]
	public void FliesComeAtMostOnceACheckAtTheWeathersChance()
	{
		StartMainScene();
		GameManager.Instance.GetWeatherManager().SetWeather(WeatherManager.WEATHER.WEATHER_RAIN);
		HashSet<Object> flies = new HashSet<Object>();
		for (float t = 0; t < 400f; t += 0.1f)
		{
			Host.Step(0.1f);
			flies.UnionWith(Object.FindObjectsOfType(typeof(FlyObject)));
		}
		// One fly each 20 s would give 20 in 400 s. At three in ten, about four are expected.
		Assert.InRange(flies.Count, 0, 13);
	}

	// a fly that finds no ei on the lines flies off the top of the screen and is gone
	[Fact]
	public void AFlyWithNoEiToEatFliesAway()
	{
		StartMainScene();
		GameObject fly = WaitFor("Fly(Clone)", 400f);
		Assert.NotNull(fly);
		Host.Run(6f);
		Assert.True(fly == null);
		Assert.Equal(0, GameManager.Instance.GetEnemySpawnManager().GetFlyCount());
	}
}
