/*
 * Seeds the saved total exp through ES2 before the main scene loads, then reads the level and exp
 * labels as one string to check how the exp table turns a total into a level and the progress
 * within it.
 */
using UnityEngine;
using Xunit;

// the main scene's exp table: 50, 120, 200, 300, 450, 650, 900, 1200, 1600, 2100
public class ExpTests : GameTest
{
	// a game played before, with this much exp saved
	void StartWithExp(int exp)
	{
		Restart();
		// Saved after Restart, so the new save folder holds the value before the scene reads it.
		ES2.Save(exp, "data.ei?tag=total_exp");
		StartMainScene();
	}

	static string Labels()
	{
		return Find<UILabel>("LevelLabel").text + " " + Find<UILabel>("ExpLabel").text;
	}

	[Fact]
	public void PullingAnEiPastALevelPopsUpTheLevelAndUpdatesTheLabels()
	{
		StartWithExp(48);
		Assert.Equal("1 48/50", Labels());

		MissionTests.PlayRound(1);
		int exp = DataManager.Instance.GetUserExp();
		Assert.True(exp > 50);
		// The label shows exp past the level's start over the step to the next: level 2 runs from
		// 50 to 120, a step of 70.
		Assert.Equal("2 " + (exp - 50) + "/70", Labels());
		Assert.Equal("Level 2", Find<UILabel>("LevelUpLabel").text);
		Assert.Single(Find<AudioSource>("Effect").played.FindAll(c => c.name == "SE_MINATO_LEVEL_UP"));
		Assert.NotNull(GameObject.Find("LevelUpCloseButton"));

		Click("LevelUpCloseButton");
		Host.Step();
		Assert.Empty(Object.FindObjectsOfType(typeof(LevelupPanel)));
		Assert.True(GameManager.Instance.bShowPopupAd);
		Assert.Equal(1, ES2.Load<int>("data.ei?tag=user_level"));
	}

	[Fact]
	public void TheLabelsFollowTheExpTableAtItsBoundaries()
	{
		StartWithExp(50);
		Assert.Equal("1 50/50", Labels());
		StartWithExp(51);
		Assert.Equal("2 1/70", Labels());
		StartWithExp(2101);
		// 2101 passes the table's last entry of 2100, so the level is 11 and MAX replaces the
		// progress.
		Assert.Equal("11 MAX", Labels());
	}

	[Fact]
	public void LevelUpsWhileThePopupIsOpenReuseItAndTheLastLevelStopsTheExp()
	{
		StartWithExp(1595);
		// 1595 - 1200 = 395 into level 9's step of 400; adding 10 gives 1605, which is 5 into
		// level 10's step of 500.
		Assert.Equal("9 395/400", Labels());
		ExpManager manager = GameManager.Instance.GetExpManager();
		manager.AddExp(10);
		Assert.Equal("10 5/500", Labels());
		Assert.Equal("Level 10", Find<UILabel>("LevelUpLabel").text);

		manager.AddExp(500);
		Assert.Equal("11 MAX", Labels());
		Assert.Equal("Level 11", Find<UILabel>("LevelUpLabel").text);
		Assert.Single(Object.FindObjectsOfType(typeof(LevelupPanel)));
		manager.AddExp(5);
		// 1605 + 500 = 2105 reaches level 11, and the further 5 is not added, so the total stays
		// 2105.
		Assert.Equal(2105, DataManager.Instance.GetUserExp());
	}
}
