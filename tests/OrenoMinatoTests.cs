/*
 * Opens the kadai panel through the mission panel and reads its grade, the points to the next
 * grade and the date of the last grade rise as one string. SE_MINATO_LEVEL_UP clips played on the
 * Effect source are counted to see when a rise is announced. Grades follow the total play count
 * raised by MissionTests.Plays, and a date and grade saved through ES2 before the scene loads set
 * what the panel starts from.
 */
using System;
using UnityEngine;
using Xunit;

public class OrenoMinatoTests : GameTest
{
	static int LevelUpSounds()
	{
		return Find<AudioSource>("Effect").played.FindAll(c => c.name == "SE_MINATO_LEVEL_UP").Count;
	}

	static string Label(string name)
	{
		return Find<UILabel>(name).text;
	}

	static string Today()
	{
		// Local date with no zero padding, to match the three date labels joined by slashes.
		return DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
	}

	static void OpenKadaiPanel()
	{
		MissionTests.Open("MissionButton");
		MissionTests.Open("OrenoMinatoButton");
	}

	static void CloseKadaiPanel()
	{
		// The kadai panel closes first, then the mission panel, so the next OpenKadaiPanel starts
		// from the main scene.
		Click("KadaiCloseButton");
		Click("MissionCloseButton");
		Host.Step();
	}

	static string Shown()
	{
		return Label("GradeTextLabel") + " " + Label("NextRequirePointLabel") + " " + Label("GradeYearLabel") + "/" + Label("GradeMonthLabel") + "/" + Label("GradeDayLabel");
	}

	[Fact]
	public void ANewGradeIsMarkedOnTheMissionPanelAndShownWithItsSoundOnce()
	{
		StartMainScene();
		MissionTests.Plays(5);
		MissionTests.Open("MissionButton");
		GameObject mark = GameObject.Find("OrenoMinatoButton").transform.FindChild("NewIcon").gameObject;
		Assert.True(mark.activeSelf);

		MissionTests.Open("OrenoMinatoButton");
		Assert.False(mark.activeSelf);
		Assert.Equal("Apprentice 20 " + Today(), Shown());
		Assert.Equal(1, LevelUpSounds());
		GameObject bar = GameObject.Find("PointBar");
		// Each click on the panel toggles the point bar.
		Click("KadaiPanel(Clone)");
		Assert.False(bar.activeSelf);
		Click("KadaiPanel(Clone)");
		Assert.True(bar.activeSelf);

		CloseKadaiPanel();
		MissionTests.Open("MissionButton");
		Assert.False(mark.activeSelf);
		MissionTests.Open("OrenoMinatoButton");
		// Opening the panel again plays no second sound for a grade already shown.
		Assert.Equal(1, LevelUpSounds());
	}

	[Fact]
	public void TheKadaiDateChangesOnlyWhenTheGradeRisesAboveTheSavedOne()
	{
		// With a saved date and a saved grade of 2, reaching Apprentice is no rise, so the panel
		// keeps that date and plays no sound.
		ES2.Save(new DateTime(2020, 3, 4, 12, 0, 0).Ticks, "data.ei?tag=latest_kadai_time");
		ES2.Save(2, "data.ei?tag=oreno_minato_click_level");
		StartMainScene();
		MissionTests.Plays(5);
		OpenKadaiPanel();
		Assert.Equal("Apprentice 20 2020/3/4", Shown());
		Assert.Equal(0, LevelUpSounds());

		CloseKadaiPanel();
		// 5 + 45 = 50 plays reach Deckhand, above the saved grade, so the date becomes today's and
		// the sound plays.
		MissionTests.Plays(45);
		OpenKadaiPanel();
		Assert.Equal("Deckhand 20 " + Today(), Shown());
		Assert.Equal(1, LevelUpSounds());
	}

	[Fact]
	public void BelowTheFirstGradeThePointsToItShowAndAtTheTopMax()
	{
		StartMainScene();
		OpenKadaiPanel();
		Assert.False(GameObject.Find("OrenoMinatoButton").transform.FindChild("NewIcon").gameObject.activeSelf);
		// With no plays the grade label is empty and 10 points are left to the first grade.
		Assert.StartsWith(" 10 ", Shown());
		Assert.Equal(0, LevelUpSounds());

		CloseKadaiPanel();
		// 200 plays reach the top grade, which shows MAX in place of the points left.
		MissionTests.Plays(200);
		OpenKadaiPanel();
		Assert.StartsWith("Harbour master MAX ", Shown());
		Assert.Equal(1, LevelUpSounds());
	}
}
