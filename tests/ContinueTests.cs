using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A round left when the phone pauses the game comes back as it was left when the game starts again.
public class ContinueTests : RoundTest
{
	[Fact]
	public void ARoundInterruptedComesBackAsItWasLeftUntilItEnds()
	{
		StartRound(WeatherManager.WEATHER.WEATHER_CLOUD);
		Dry();
		Pull(Places[0]);
		string left = Shown();
		// The pause broadcast is what saves the round. Restart keeps only the save folder.
		Host.Broadcast("OnApplicationPause", true);

		Restart();
		StartMainScene();
		Assert.Equal(left, Shown());
		Assert.Equal(3, Ei().Count);
		EiSpawnManager spawn = GameManager.Instance.GetEiSpawnManager();
		List<GameObject> pegs = Ei().Select(e => e.GetParentPeg()).ToList();
		Assert.Equal(new[] { 1, 2, 2 }, pegs.Select(spawn.GetLineNumber));
		Assert.All(Ei(), e => Assert.True(e.IsChangedEi()));
		Assert.NotNull(GameObject.Find("Background_WEATHER_CLOUD(Clone)"));
		Assert.Contains("CLOUD", Played("Environment"));
		Assert.Equal("ui_shop", Find<UISprite>("Icon").spriteName);
		foreach (Vector2 p in Places.Skip(1)) Pull(p);
		Assert.NotNull(GameObject.Find("ResultPanel(Clone)"));
		Assert.All(pegs, p => Assert.Equal(0, spawn.GetLineNumber(p)));	// the round's pegs are gone from the lines

		Restart();
		StartMainScene();
		Assert.Empty(Ei());
		// The round ended before this restart, so there is nothing left to resume.
		Assert.False(GameManager.Instance.IsDryStart());
	}

	// an ei not dry yet comes back undried with its own drying time, the rare one as its key; a dropped one stays gone
	[Fact]
	public void AnUndriedEiKeepsItsDryingTimeTheRareOneComesBackAsItsKeyAndADroppedOneStaysGone()
	{
		StartRound();
		while (StatisticsManager.Instance.GetDropEiCount() == 0) GameManager.Instance.GetEiSpawnManager().RandomDropEi();
		Host.Step();
		// Only ei still on a hinge joint are hanging. The key is recorded as changed because it
		// comes back as its key.
		List<string> hung = Ei().Where(e => e.GetComponent<HingeJoint>() != null)
			.Select(e => e.bRareEi ? "TOBIRANOKAGI_1 changed" : e.index + " " + e.GetChangeTimeSecond()).ToList();
		Host.Broadcast("OnApplicationPause", true);

		Restart();
		StartMainScene();
		// Stage 0 hangs four ei (Places), so three means one was dropped.
		Assert.Equal(3, hung.Count);
		Assert.Equal(hung, Ei().Select(e => e.index + " " + (e.IsChangedEi() ? "changed" : e.GetChangeTimeSecond().ToString())));
		Dry();
		foreach (Vector2 p in Places) Pull(p);
		Assert.Empty(Ei());
		Assert.NotNull(GameObject.Find("ResultPanel(Clone)"));
	}
}
