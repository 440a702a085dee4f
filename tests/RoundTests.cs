using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A drying round as the user plays it: the stage select opened by ShopButton, YamiStartButton, the ei pulled down.
public abstract class RoundTest : GameTest
{
	// the main scene, the first-game help closed, two yami tickets, this weather for stage 0; the round started
	protected static void StartRound(WeatherManager.WEATHER weather = WeatherManager.WEATHER.WEATHER_FINE, Action<EiSpawnManager> beforeStart = null)
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(2);
		// One odds value per weather: 100 for the chosen one and 0 for the rest, so that weather
		// always comes.
		float[] odds = new float[(int)WeatherManager.WEATHER.WEATHER_MAX];
		odds[(int)weather] = 100;
		// The odds are read by index in the order fine, cloud, rain, thunder, so the enum must
		// keep that order.
		GameManager.Instance.GetWeatherManager().weatherTableByStage[0] = new WeatherProbablity { fine = odds[0], cloud = odds[1], rain = odds[2], thunder = odds[3] };
		// Runs before the start clicks, so changes to the stage data or items apply to this round.
		if (beforeStart != null) beforeStart(GameManager.Instance.GetEiSpawnManager());
		StartRoundByClicks();
		Host.Run(0.5f);
	}

	// the ei on the lines, top left first
	protected static List<EiObject> Ei()
	{
		// Unity's screen y grows upward, so sorting by -y puts the top row first.
		return GameManager.Instance.GetEiSpawnManager().GetEiList().Select(g => g.GetComponent<EiObject>())
			.OrderBy(e => -Screen(e).y).ThenBy(e => Screen(e).x).ToList();
	}

	// what the lines show: each ei's name at its place on the screen
	protected static string Shown()
	{
		// For example "SOZAI_C_KAODASI@220,828".
		return string.Join(" ", Ei().Select(e => e.index + "@" + Screen(e).x.ToString("0") + "," + Screen(e).y.ToString("0")));
	}

	protected static Vector3 Screen(Component c)
	{
		return Camera.main.WorldToScreenPoint(c.transform.position);
	}

	protected static List<string> Played(string source)
	{
		return GameObject.Find(source).GetComponent<AudioSource>().played.Select(c => c.name).ToList();
	}
}

public class RoundTests : RoundTest
{
	[Fact]
	public void ARoundFromTheStartButtonHangsTheEiDriesThemAndShowsWhatWasCollected()
	{
		StartRound();
		Assert.Null(GameObject.Find("YamiTicketPanel(Clone)"));
		Assert.NotNull(GameObject.Find("Background_WEATHER_FINE(Clone)"));
		Assert.True(GameObject.Find("Environment").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("ui_shop", Find<UISprite>("Icon").spriteName);
		// Four ei in two rows 300 px apart and two columns 200 px apart; the rare one is top left,
		// and the dot matches any letter.
		Assert.Matches("^SOZAI_C_KAODASI@220,828 SOZAI_._HITCOMI@420,828 SOZAI_._HITCOMI@220,528 SOZAI_._HITCOMI@420,528$", Shown());
		// Two tickets were given and the round spent one.
		Assert.Equal(1, DataManager.Instance.GetTicketCount());

		Dry();
		List<EiObject> ei = Ei();
		// After drying, the rare ei has changed into TOBIRANOKAGI_1.
		Assert.Equal(EiObject.EI_INDEX.TOBIRANOKAGI_1, ei[0].index);
		Assert.All(ei, e => Assert.True(e.IsChangedEi()));
		foreach (Vector2 p in Places) Pull(p);
		Host.Run(5f);

		// The player starts from nothing, so the totals equal the sums over the ei.
		Assert.Equal(ei.Sum(e => e.coinPoint), DataManager.Instance.GetUserCoin());
		Assert.Equal(ei.Sum(e => e.expPoint), DataManager.Instance.GetUserExp());
		Assert.Equal(1, StatisticsManager.Instance.GetEiCount(EiObject.EI_INDEX.TOBIRANOKAGI_1));
		Assert.True(DataManager.Instance.IsCollectEi(EiObject.EI_INDEX.TOBIRANOKAGI_1));
		Assert.Contains("SE_GAIN_COIN", Played("Effect"));
		GameObject result = GameObject.Find("ResultPanel(Clone)");
		// The result panel has one row per kind, in the order first seen, each marked new.
		Assert.Equal(string.Join(" ", ei.GroupBy(e => e.index).Select(g => g.Key + " " + g.Count() + " new")),
			string.Join(" ", result.GetComponentsInChildren<EiResultItem>().Select(i => i.uiTexture.mainTexture.name + " " + i.countLabel.text + (i.newIcon.activeSelf ? " new" : ""))));
		Assert.Equal(new[] { ei.Sum(e => e.expPoint).ToString(), ei.Sum(e => e.coinPoint).ToString() },
			result.GetComponentsInChildren<ResultScoreItem>().Select(s => s._label.text));
		Assert.True(result.GetComponent<ResultPanel>().backButton.activeSelf);
		Assert.False(GameObject.Find("Environment").GetComponent<AudioSource>().isPlaying);
		// A ticket is left, so the icon is back to the ticket.
		Assert.Equal("ui_yami_ticket", Find<UISprite>("Icon").spriteName);
	}

	// stage 0's friend-call and hypnosis items change every ei but the rare one into theirs; the round uses the item once
	[Theory]
	[InlineData(CookItem.COOKITEM.TOMODACHINI_DENWA, EiObject.EI_INDEX.NYANT)]
	[InlineData(CookItem.COOKITEM.SAIMINKAKE, EiObject.EI_INDEX.NN)]
	public void AStageZeroItemChangesTheEiIntoItsOwn(CookItem.COOKITEM item, EiObject.EI_INDEX into)
	{
		StartRound(WeatherManager.WEATHER.WEATHER_FINE, s => DataManager.Instance.AddItemCount(item, 1));
		Dry();
		// The rare ei keeps its own change; only the other three take the item's.
		Assert.Equal(new[] { EiObject.EI_INDEX.TOBIRANOKAGI_1, into, into, into }, Ei().Select(e => e.index));
		foreach (Vector2 p in Places) Pull(p);
		Assert.Equal(0, DataManager.Instance.GetItemCount(item));
	}

	// the change table's chance counts by the weather: necositaku only in fine weather, else the first entry
	[Theory]
	[InlineData(WeatherManager.WEATHER.WEATHER_FINE, EiObject.EI_INDEX.NECOSITYAKU)]
	[InlineData(WeatherManager.WEATHER.WEATHER_CLOUD, EiObject.EI_INDEX.MINONECO)]
	public void TheWeatherDecidesWhatAnEiChangesInto(WeatherManager.WEATHER weather, EiObject.EI_INDEX into)
	{
		StartRound(weather, s =>
		{
			EiPrefabsManager prefabs = GameManager.Instance.GetEiPrefabsManager();
			EiChangeInfomation fineOnly = Scenes.Change(prefabs.GetEiPrefabs(EiObject.EI_INDEX.NECOSITYAKU), 100);
			// One rate per weather, in enum order: only fine counts.
			fineOnly.weatherRate = new[] { 1f, 0f, 0f, 0f };
			GameObject ei = Scenes.Ei(EiObject.EI_INDEX.SOZAI_D_HITCOMI, 5, 3, false, Scenes.Change(prefabs.GetEiPrefabs(EiObject.EI_INDEX.MINONECO), 100), fineOnly);
			// One appear entry at 100, so every ei but the rare one is this prefab.
			s.stageInfomation[0].appearEi = new[] { new EiAppearTable { prefab = ei, AppearProbablityTable = new float[] { 100 } } };
		});
		Dry();
		// Skip(1) leaves out the rare ei in the top-left place.
		Assert.Equal(new[] { into, into, into }, Ei().Skip(1).Select(e => e.index));
	}

	// a stage with one washing line uses the tickets and saves the line-up for a continue as a two-line one does
	[Fact]
	public void ASingleLineStageUsesTheTicketAndComesBackAfterARestart()
	{
		StartRound(WeatherManager.WEATHER.WEATHER_FINE, s => s.stageInfomation[0].bDoubleLine = false);
		// A single line holds two ei.
		Assert.Equal(2, Ei().Count);
		Assert.Equal(1, DataManager.Instance.GetTicketCount());
		// The pause saves the line-up that the restart reads back.
		Host.Broadcast("OnApplicationPause", true);
		Restart();
		StartMainScene();
		Assert.Equal(2, Ei().Count);
		Assert.True(GameManager.Instance.IsDryStart());
	}

	// an ei dropped from its peg falls off the screen and is counted; the rare one never drops (thunder: no fly comes)
	[Fact]
	public void ADroppedEiFallsAwayAndIsCounted()
	{
		StartRound(WeatherManager.WEATHER.WEATHER_THUNDER);
		// At most 60 drops, 2 s each to let the ei fall; the loop stops once only the rare ei is
		// left.
		for (int i = 0; i < 60 && Ei().Count > 1; i++)
		{
			GameManager.Instance.GetEiSpawnManager().RandomDropEi();
			Host.Run(2f);
		}
		Assert.Equal("SOZAI_C_KAODASI@220,828", Shown());
		Assert.Contains("SE_DROP_EI", Played("Effect"));
		// All three ei other than the rare one were dropped.
		Assert.Equal(3, StatisticsManager.Instance.GetDropEiCount());
	}
}
