/*
 * Checks which clips the SoundManager's sources play across a round. The bgm source plays during
 * the main scene, the weather's environment source plays during the round, and the effect source
 * plays for pulls, gains and the result list. StartRound here closes the help, adds one ticket and
 * starts by clicks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	static string[] Played(AudioSource source)
	{
		return source.played.Select(c => c.name).ToArray();
	}

	static void StartRound()
	{
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		Host.Run(0.2f);
		StartRoundByClicks();
		Host.Run(0.5f);
	}

	[Fact]
	public void RoundStopsMusicForWeatherSoundAndEffectsThenMusicReturns()
	{
		StartMainScene();
		SoundManager sound = GameManager.Instance.GetSoundManager();
		Assert.True(sound.bgmSource.isPlaying);
		Assert.Equal(new[] { "BGM_NORMAL" }, Played(sound.bgmSource));
		StartRound();
		Assert.False(sound.bgmSource.isPlaying);
		Assert.True(sound.environmentSource.isPlaying);
		Pull(Places[0]);
		// A pull before drying plays only the ei's cry; the silent test removes it by setting
		// every prefab's crying type to SE_NONE.
		Assert.Equal(new[] { "SE_CRY_EYE_1" }, Played(sound.effectSource));
		Dry();
		foreach (Vector2 p in Places) Pull(p);
		Host.Run(3f);
		Assert.NotNull(GameObject.Find("ResultPanel(Clone)"));
		Assert.Contains("SE_PULLDOWN", Played(sound.effectSource));
		Assert.Contains("SE_GAIN_EI", Played(sound.effectSource));
		Assert.Contains("SE_RESULT_LIST", Played(sound.effectSource));
		Assert.False(sound.environmentSource.isPlaying);
		Assert.True(sound.bgmSource.isPlaying);
	}

	[Theory]
	[InlineData(WeatherManager.WEATHER.WEATHER_FINE, "FINE", "FINE_2")]
	[InlineData(WeatherManager.WEATHER.WEATHER_CLOUD, "CLOUD", "CLOUD")]
	[InlineData(WeatherManager.WEATHER.WEATHER_RAIN, "RAIN", "RAIN")]
	[InlineData(WeatherManager.WEATHER.WEATHER_THUNDER, "RAIN", "RAIN")]
	public void EnvironmentSoundFollowsTheWeather(WeatherManager.WEATHER weather, string sound, string otherSound)
	{
		StartMainScene();
		// The odds are indexed in the enum's order: fine, cloud, rain, thunder. The chosen weather
		// gets 100 and the rest 0, so stage 0 always rolls it.
		float[] odds = new float[(int)WeatherManager.WEATHER.WEATHER_MAX];
		odds[(int)weather] = 100;
		GameManager.Instance.GetWeatherManager().weatherTableByStage[0] = new WeatherProbablity { fine = odds[0], cloud = odds[1], rain = odds[2], thunder = odds[3] };
		StartRound();
		Assert.Equal(weather, GameManager.Instance.GetWeatherManager().GetWeather());
		string played = Assert.Single(Played(GameManager.Instance.GetSoundManager().environmentSource));
		// The source plays exactly one clip, either of two names; thunder uses the rain clip, and
		// fine may use either fine clip.
		Assert.Contains(played, new[] { sound, otherSound });
	}

	[Fact]
	public void EffectOfTypeNoneIsSilent()
	{
		StartMainScene();
		foreach (GameObject prefab in GameManager.Instance.GetEiPrefabsManager().eiPrefabs)
			if (prefab != null) prefab.GetComponent<EiObject>().cryingType = SoundManager.SE_SOUND_TYPE.SE_NONE;
		StartRound();
		Pull(Places[0]);
		Assert.Empty(GameManager.Instance.GetSoundManager().effectSource.played);
	}
}
