/*
 * Plays or seeds a save through the game's UI and DataManager, restarts, and checks that a fresh
 * DataManager reads back the same coins, exp, tickets, items and collection. The reads come from
 * the main save, from the timed backup once data.ei is deleted, and from an item array shorter
 * than the current item list.
 */
using System.IO;
using UnityEngine;
using Xunit;

// DataManager saves the player's data with ES2 and a new DataManager reads it back on the next start.
public class PlayerDataTests : GameTest
{
	[Fact]
	public void GainsOfARoundAreReadBackAfterARestart()
	{
		StartMainScene();
		Click("HelpCloseButton");
		// One ticket is enough for StartRoundByClicks to start a round, which spends it, so the
		// count after the restart is 0.
		DataManager.Instance.AddTicket(1);
		StartRoundByClicks();
		Host.Run(0.5f);
		Dry();
		Host.Run(0.5f);	// dried and changed; the one at 220,828 pulled down into the box
		Pull(Places[0]);
		int coin = DataManager.Instance.GetUserCoin(), exp = DataManager.Instance.GetUserExp();
		string expLabel = Find<UILabel>("ExpLabel").text;
		Assert.True(coin > 0 && exp > 0, "nothing collected");

		Restart();
		StartMainScene();
		DataManager data = DataManager.Instance;
		Assert.Equal(coin, data.GetUserCoin());
		Assert.Equal(exp, data.GetUserExp());
		Assert.Equal(0, data.GetTicketCount());
		Assert.Single(data.GetTotalCollectEiList());
		Assert.Equal(expLabel, Find<UILabel>("ExpLabel").text);
		Assert.False(data.IsFirstGame());
	}

	[Fact]
	public void TheMinuteBackupIsReadWhenTheMainFileIsMissing()
	{
		StartMainScene();
		DataManager data = DataManager.Instance;
		data.AddCoin(30);
		data.AddUserExp(60);
		data.AddTicket(3);
		data.AddItemCount(CookItem.COOKITEM.HIPPATAKU, 2);
		data.SetMinatoClickLevel(4);
		// Running past the sixty-second mark lets the backup be written first; deleting data.ei
		// before then would leave nothing to read back.
		Host.Run(61f, 1f);	// past the 60 s backup
		File.Delete(Path.Combine(saveFolder, "data.ei"));

		Restart();
		StartMainScene();
		data = DataManager.Instance;
		Assert.Equal(new[] { 30, 60, 3, 2, 4 }, new[] { data.GetUserCoin(), data.GetUserExp(), data.GetTicketCount(),
			data.GetItemCount(CookItem.COOKITEM.HIPPATAKU), data.GetMinatoClickLevel() });
		// The restored 60 exp shows as level 2, and no help panel opens because the restored data
		// is not a first game.
		Assert.Equal("2", Find<UILabel>("LevelLabel").text);
		Assert.False(data.IsFirstGame());
		Assert.Null(GameObject.FindObjectOfType<HelpPanel>());
	}

	[Fact]
	public void ItemCountsSavedBeforeTheEighthItemAreGrownToEight()
	{
		// The saved array has five entries, so DataManager must extend it: HIPPATAKU reads entry
		// 4, SAIMINKAKE reads 0, and adding 2 SAIMINKAKE saves an eight-entry array whose last
		// entry is 2.
		ES2.Save(new[] { 0, 1, 2, 3, 4 }, "data.ei?tag=item_equip_infomation");	// a save from before the last items
		StartMainScene();
		DataManager data = DataManager.Instance;
		Assert.Equal(4, data.GetItemCount(CookItem.COOKITEM.HIPPATAKU));
		Assert.Equal(0, data.GetItemCount(CookItem.COOKITEM.SAIMINKAKE));
		Assert.Equal(3, data.GetAccumulateItemCount(CookItem.COOKITEM.NADENADESURU));
		data.AddItemCount(CookItem.COOKITEM.SAIMINKAKE, 2);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 0, 0, 2 }, ES2.LoadArray<int>("data.ei?tag=item_equip_infomation"));
	}
}
