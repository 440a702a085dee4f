/*
 * Checks yami tickets through DataManager's count and the UI that shows it. That UI covers the
 * daily bonus panel from a title with a working web clock, the stage select's popup list and count
 * label, the main panel's count label and sprite, and the chooser that sets how many tickets a
 * round spends. Each spent ticket puts one rare ei on the lines, so the tests count EiObjects with
 * bRareEi after a start. With no tickets, the start button asks to go to the shop instead of
 * starting.
 */
using UnityEngine;
using Xunit;

// Yami tickets: the daily bonus, the stage select's ticket list, the counts, the shop button, the count chooser.
public class TicketTests : GameTest
{
	static UIPopupList TicketList()
	{
		return Find<UIPopupList>("TicketPopupBox");
	}

	[Fact]
	public void DailyBonusTicketIsOfferedByTheStageSelectAndSpentOnARareEi()
	{
		StartMainScene();	// the first game has no bonus
		Assert.Null(GameObject.Find("YamiTicketAnimationPanel(Clone)"));
		// Only a start from the title with the time server answering gives the bonus, and never on
		// the first game.
		StartFromTheTitle(TimeServerHost);
		Assert.Equal("Daily bonus", Find<UILabel>("TitleLabel").text);
		Assert.Equal("1 yami ticket", Find<UILabel>("CountLabel").text);
		Click("YamiAnimationCloseButton");
		Host.Step();
		Assert.Null(GameObject.Find("YamiTicketAnimationPanel(Clone)"));

		Click("ShopButton");
		Host.Run(0.3f);
		Assert.Equal(new[] { "1 count" }, TicketList().items);
		Assert.Equal("1 count", Find<UILabel>("TicketCountLabel").text);
		Click("YamiStartButton");
		Host.Run(0.3f);
		// With the only ticket spent, the icon becomes the shop sprite and ShopButton opens the
		// shop instead of the stage select.
		Assert.Contains(Object.FindObjectsOfType(typeof(EiObject)), e => ((EiObject)e).bRareEi);
		Assert.Equal(0, DataManager.Instance.GetTicketCount());
		Assert.Equal("ui_shop", Find<UISprite>("Icon").spriteName);
		Click("ShopButton");
		Assert.NotNull(GameObject.Find("ShopPanel"));
		Assert.Null(Object.FindObjectOfType<SelectBoatPanel>());
	}

	[Fact]
	public void TicketListOffersNoneSomeOrAtMostTwelveAndStartAsksToBuyWithoutTickets()
	{
		StartMainScene();
		Click("ShopButton");
		Host.Run(0.3f);
		// Zero tickets still give one list entry, "0 count".
		Assert.Equal(new[] { "0 count" }, TicketList().items);
		Click("YamiStartButton");
		Host.Step();
		Assert.Equal("No yami tickets. Go to the shop?", Find<UILabel>("MessageLabel").text);
		Assert.NotNull(GameObject.Find("YesButton"));
		Assert.False(GameManager.Instance.IsDryStart());

		DataManager.Instance.AddTicket(3);
		// The short run lets the open panel rebuild its list from the new count, with the first
		// entry selected.
		Host.Run(0.1f);
		Assert.Equal(new[] { "1 count", "2 count", "3 count" }, TicketList().items);
		Assert.Equal("1 count", TicketList().selection);
		DataManager.Instance.AddTicket(12);
		Host.Run(0.1f);
		// Fifteen tickets cap the list at twelve entries while the label shows all 15.
		Assert.Equal(12, TicketList().items.Count);
		Assert.Equal("15 count", Find<UILabel>("TicketCountLabel").text);
	}

	[Fact]
	public void TicketCountLabelsAndSpriteFollowTheTickets()
	{
		StartMainScene();
		Click("HelpCloseButton");
		Host.Run(0.2f);
		Assert.Equal("0 count", Find<UILabel>("YamiTicketCountLabel").text);
		Assert.Equal("ui_yami_ticket_count_black", Find<UISprite>("YamiCountSprite").spriteName);

		DataManager.Instance.AddTicket(2);
		Host.Run(0.2f);
		Assert.Equal("2 count", Find<UILabel>("YamiTicketCountLabel").text);
		Click("ShopButton");
		Host.Run(0.2f);
		DataManager.Instance.AddTicket(1);
		Host.Run(0.2f);
		// A ticket added while the stage select is open shows at once in its message count.
		Assert.Equal("3 tickets", Find<UILabel>("MessageCountLabel").text);
		Restart();	// the start panel shown again
		StartMainScene();
		// After the restart with three tickets the count sprite is green, not the black shown for
		// zero.
		Assert.Equal("ui_yami_ticket_count_green", Find<UISprite>("YamiCountSprite").spriteName);
	}

	[Fact]
	public void TicketCountChooserShowsAnItemPerTicketAndStartsWithTheClickedCount()
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(5);
		Click("ShopButton");
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("TicketDragPanel"));

		Click("SelectTicketCountButton");
		// The chooser holds one item per ticket, so five tickets give TicketCount_5 but no
		// TicketCount_6.
		Assert.NotNull(GameObject.Find("TicketCount_5"));
		Assert.Null(GameObject.Find("TicketCount_6"));
		Click("TicketCount_3");
		Assert.Equal("3 count", Find<UILabel>("TicketPopupBox/Label").text);
		Click("SelectTicketCountButton");
		// A second click on the chooser button closes it.
		Assert.Null(GameObject.Find("TicketDragPanel"));
		Click("YamiStartButton");
		Host.Run(0.3f);
		// Choosing 3 puts three rare ei on the lines and leaves 5 - 3 = 2 tickets.
		Assert.Equal(3, System.Array.FindAll(Object.FindObjectsOfType(typeof(EiObject)), e => ((EiObject)e).bRareEi).Length);
		Assert.Equal(2, DataManager.Instance.GetTicketCount());
	}

	// more tickets than the chooser's twelve items: it shows all twelve
	[Fact]
	public void TicketCountChooserShowsTwelveItemsForMoreTickets()
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(15);
		Click("ShopButton");
		Host.Run(0.2f);
		Click("SelectTicketCountButton");
		// With fifteen tickets the chooser's last item is TicketCount_12.
		Assert.NotNull(GameObject.Find("TicketCount_12"));
	}
}
