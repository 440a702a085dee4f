using System;
using System.IO;
using UnityEngine;
using Xunit;

// StatisticsManager counts the plays and keeps them across a restart (and in its backup); the daily play.
public class StatisticsTests : GameTest
{
	[Fact]
	public void ARoundsCountsAreKeptAcrossARestartAndInTheBackup()
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		Click("ShopButton");
		Host.Step();
		Click("YamiStartButton");
		// Starting one round counts one play, one ura play and one play in the round's weather.
		Host.Run(91f, 1f);	// past the 90 s backup
		// read back from statistics.ei, then, that file deleted, from the backup
		for (int i = 0; i < 2; i++)
		{
			Restart();
			StartMainScene();
			StatisticsManager statistics = StatisticsManager.Instance;
			Assert.Equal(1, statistics.GetTotalPlayCount());
			Assert.Equal(1, statistics.GetUraFishingCount());
			Assert.Equal(1, statistics.GetWeatherPlayCount(GameManager.Instance.GetWeatherManager().GetWeather()));
			// The first pass reads statistics.ei; the delete makes the second pass read the
			// backup.
			File.Delete(Path.Combine(saveFolder, "statistics.ei"));
		}
	}

	// the last play's day written as the code saves it, then the game started; the next day-number a month on is a gap
	[Theory]
	[InlineData(0, 1, 3, 3)]
	[InlineData(0, 5, 0, 2)]
	[InlineData(0, 0, 2, 2)]
	[InlineData(1, 1, 0, 2)]
	public void APlayOnTheNextDayCountsAsConsecutiveAndAGapResetsIt(int monthsAgo, int daysAgo, int continueDays, int maxDays)
	{
		// Yesterday gives 2 + 1 = 3; the same day keeps 2; five days ago, or a month and a day
		// ago, resets to 0; the best run stays at least 2.
		ES2.Save(DateTime.UtcNow.AddMonths(-monthsAgo).AddDays(-daysAgo).Ticks, "statistics.ei?tag=lastest_play_time");
		ES2.Save(2, "statistics.ei?tag=continue_play_day");
		ES2.Save(2, "statistics.ei?tag=max_continue_play_day");
		StartMainScene();
		Assert.Equal(continueDays, StatisticsManager.Instance.GetContinuePlayDayCount());
		Assert.Equal(maxDays, StatisticsManager.Instance.GetMaxCountinuePlayDayCount());
		Assert.Equal(continueDays, ES2.Load<int>("statistics.ei?tag=continue_play_day"));
	}

	[Fact]
	public void TheDailyTicketComesOnceADayAndOnlyWithTheWebTimeVerified()
	{
		StartMainScene();	// the first game, which has no bonus
		// Without the web time there is no bonus panel and no ticket.
		Assert.Null(StartFromTheTitle(ClosedHost()));
		Assert.Equal(0, DataManager.Instance.GetTicketCount());

		YamiTicketAnimationPanel panel = StartFromTheTitle(TimeServerHost);
		Assert.Equal("Daily bonus", panel.titleLabel.text);
		Assert.Equal(1, DataManager.Instance.GetTicketCount());

		// A second start on the same day gives nothing more.
		Assert.Null(StartFromTheTitle(TimeServerHost));
		Assert.Equal(1, DataManager.Instance.GetTicketCount());
	}
}
