/*
 * Shared helpers drive the mission panel and a round on stage 0; ExpTests and OrenoMinatoTests
 * reuse Open, Plays and PlayRound. Plays raises the total play count directly, and a call to
 * CheckMissionComplete or a finished round then marks the missions it clears. Listed reads the
 * active mission items in the grid's order with their done and new marks, so each tab's order and
 * contents compare as strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	// MissionButton (and the mission panel's OrenoMinatoButton) open their panels
	internal static void Open(string button)
	{
		// A panel opened by a click is present after one frame.
		Click(button);
		Host.Step();
	}

	internal static void Plays(int count)
	{
		// Raises the count without playing rounds, so missions on play counts are reached at once.
		for (int i = 0; i < count; i++) StatisticsManager.Instance.AddTotalPlayCount();
	}

	// a round on stage 0 with a ticket: the ei dried at once and pulled down, the first ones of the four
	internal static void PlayRound(int pulls)
	{
		DataManager.Instance.AddTicket(1);
		StartRoundByClicks();
		// One second of frames after the start panel closes, before the drying time is moved back.
		Host.Run(1f);
		Dry();
		Host.Run(0.5f);	// 2 s in all since the drying time
		// Pulls follow the order of Places, so PlayRound(1) pulls only the top left ei.
		for (int i = 0; i < pulls; i++) Pull(Places[i]);
		Host.Run(2f);
	}

	// the listed missions: text, "done" by the complete mark, "new" by the new mark
	static string[] Listed()
	{
		List<string> list = new List<string>();
		// GetComponentsInChildren(false) skips inactive items, so only the missions shown on the
		// current tab are listed.
		foreach (MissionItem item in GameObject.Find("MissionGrid").GetComponentsInChildren<MissionItem>(false))
			list.Add(item.textLabel.text + (item.completeMark.gameObject.activeSelf ? " done" : "") + (item.newIcon.activeSelf ? " new" : ""));
		return list.ToArray();
	}

	static bool Checked(string tab)
	{
		return Find<UICheckbox>(tab).isChecked;
	}

	[Fact]
	public void ARoundThatClearsAMissionLightsTheMissionButtonAndListsItAsNew()
	{
		StartMainScene();
		Click("HelpCloseButton");
		// Four plays plus the round's own make five, the count at which Mission 3 is cleared, as
		// Plays(5) shows in the last test.
		Plays(4);
		GameObject icon = GameObject.Find("MissionButton").transform.FindChild("NewIcon").gameObject;
		Assert.False(icon.activeSelf);

		PlayRound(4);
		Assert.NotNull(GameObject.Find("ResultPanel(Clone)"));
		Assert.True(icon.activeSelf);

		Open("MissionButton");
		Assert.False(icon.activeSelf);
		Assert.True(Checked("CompleteButton"));
		Assert.Equal(new[] { "Mission 3  (10pt) done new" }, Listed());

		Click("MissionCloseButton");
		Open("MissionButton");
		Assert.True(Checked("NoneCompleteButton"));
		// 41 of the 42 missions are left once Mission 3 is cleared.
		Assert.Equal(41, Listed().Length);
		Assert.DoesNotContain("Mission 3  (10pt)", Listed());
	}

	[Fact]
	public void TheTabsListClearedNewestFirstThenNotClearedThenAll()
	{
		StartMainScene();
		// Twenty plays clear Mission 3 and Mission 8, and the cleared tab lists the newer one
		// first.
		Plays(20);
		MissionManager.Instance.CheckMissionComplete();
		Open("MissionButton");
		Assert.Equal(new[] { "Mission 8  (10pt) done new", "Mission 3  (10pt) done new" }, Listed());

		Click("NoneCompleteButton");
		Host.Step();
		Assert.True(Checked("NoneCompleteButton"));
		Assert.False(Checked("CompleteButton"));
		// The not-cleared tab keeps mission order, from Mission 0 to Mission 41.
		Assert.Equal(40, Listed().Length);
		Assert.Equal("Mission 0  (10pt)", Listed()[0]);
		Assert.Equal("Mission 41  (30pt)", Listed()[39]);

		Click("AllButton");
		Host.Step();
		Assert.Equal(42, Listed().Length);
		Assert.Equal("Mission 3  (10pt) done", Listed()[3]);
		Assert.Equal("Mission 15  (20pt)", Listed()[15]);

		Click("CompleteButton");
		Host.Step();
		Assert.True(Checked("CompleteButton"));
		// Having been seen once, the cleared missions no longer carry the new mark.
		Assert.Equal(new[] { "Mission 8  (10pt) done", "Mission 3  (10pt) done" }, Listed());
	}

	[Fact]
	public void NewlyClearedMissionsStayNewAcrossARestartUntilSeen()
	{
		StartMainScene();
		Plays(5);
		MissionManager.Instance.CheckMissionComplete();
		Restart();
		StartMainScene();
		Assert.True(GameObject.Find("MissionButton").transform.FindChild("NewIcon").gameObject.activeSelf);

		// Checking again after the restart still leaves the mission listed as new.
		MissionManager.Instance.CheckMissionComplete();
		Open("MissionButton");
		Assert.Equal(new[] { "Mission 3  (10pt) done new" }, Listed());
	}
}
