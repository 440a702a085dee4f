/*
 * Checks the cook item carousel on the main scene's start panel and the dry item carousel of the
 * in-round shop by reading the label texts and sprite names of the centred item. Text and Sprite
 * look an object up by its path through Find, which fails the test when the object is inactive.
 * After CookRightButton, CookLeftButton or a swipe moves a carousel, 0.3 s of frames are run
 * before the centred item's labels are read.
 */
using UnityEngine;
using Xunit;

// The cook items of the stage on the start panel, and the dry items of the shop while a round runs.
public class CookItemTests : GameTest
{
	static string Text(string path)
	{
		return Find<UILabel>(path).text;
	}

	static string Sprite(string path)
	{
		return Find<UISprite>(path).spriteName;
	}

	[Fact]
	public void CentredCookItemShowsItsDescriptionCountAndButton()
	{
		StartMainScene();
		Click("HelpCloseButton");
		Assert.Equal("HORUMON_A", Text("CookPanel/DescBox/name"));
		Assert.Equal("about HORUMON_A", Text("CookPanel/DescBox/desc"));
		// The price is wrapped in NGUI colour tags: [ff0000] draws the number red and [3a3e39]
		// sets the colour back for the unit.
		Assert.Equal("[ff0000]100[3a3e39] kcal", Text("CookPanel/DescBox/coinLabel"));
		Assert.Equal("7count", Text("CookPanel/DescBox/countLabel"));
		Assert.Equal("00.btn copy", Sprite("CookBuyButton/Background"));
		Assert.True(GameObject.Find("CookBuyButton/Label"));
		// With none owned, the count reads x0 on the item_count_bk background and the buy button
		// keeps its label.
		Assert.Equal("x0", Text("CookPanel/ItemCountLabel"));
		Assert.Equal("item_count_bk", Sprite("CookPanel/CountBackground"));

		// Owning three before moving to the item turns the button into btn_using, hides its label
		// and turns the count background green.
		DataManager.Instance.AddItemCount(CookItem.COOKITEM.MIZU_NOMASERU, 3);
		Click("CookRightButton");
		Host.Run(0.3f);
		Assert.Equal("MIZU_NOMASERU", Text("CookPanel/DescBox/name"));
		Assert.Equal("btn_using", Sprite("CookBuyButton/Background"));
		Assert.False(GameObject.Find("CookBuyButton/Label"));
		Assert.Equal("x3", Text("CookPanel/ItemCountLabel"));
		Assert.Equal("item_count_grn", Sprite("CookPanel/CountBackground"));

		Assert.True(UICamera.Swipe(GameObject.Find("Cook_1"), new Vector2(-1000, 0)));	// five items on, the last
		Host.Run(0.3f);
		Assert.Equal("SAIMINKAKE", Text("CookPanel/DescBox/name"));
		Assert.Equal("[ff0000]700[3a3e39] kcal", Text("CookPanel/DescBox/coinLabel"));
	}

	[Fact]
	public void BuyButtonBuysTheCentredItemForItsCostOrShowsTheCost()
	{
		StartMainScene();
		Click("HelpCloseButton");
		// 150 coins buy the first item at 100 but not MIZU_NOMASERU at 200, so the first click
		// fails and the second leaves 150 - 100 = 50.
		DataManager.Instance.AddCoin(150);
		Click("CookRightButton");
		Host.Run(0.3f);
		Click("CookBuyButton");
		Host.Step();
		// A failed buy only shows the cost; the coins and the item count stay as they were.
		Assert.Equal("It takes 200 kcal.", Text("MessageLabel"));
		Assert.Equal(150, DataManager.Instance.GetUserCoin());
		Assert.Equal(0, DataManager.Instance.GetItemCount(CookItem.COOKITEM.MIZU_NOMASERU));
		Click("OkButton");

		Click("CookLeftButton");
		Host.Run(0.3f);
		Click("CookBuyButton");
		// The coins drop at once, while the count label needs 0.2 s of frames before it reads x7,
		// the 7 shown by countLabel.
		Assert.Equal(50, DataManager.Instance.GetUserCoin());
		Assert.Equal("btn_using", Sprite("CookBuyButton/Background"));
		Host.Run(0.2f);
		Assert.Equal("x7", Text("CookPanel/ItemCountLabel"));
		Assert.Equal("item_count_grn", Sprite("CookPanel/CountBackground"));
		Click("CookBuyButton");	// still in use: not bought again
		Assert.Equal(50, DataManager.Instance.GetUserCoin());

		DataManager.Instance.AddTicket(1);
		Click("ShopButton");
		Host.Run(0.5f);
		Click("YamiStartButton");
		Host.Step();
		// The start panel's first slot shows the 7 just bought and the second slot the item never
		// bought.
		Assert.Equal("7", Text("Equip_0/CountLabel"));
		Assert.Equal("0", Text("Equip_1/CountLabel"));
	}

	[Fact]
	public void ShopDryItemBeyondTheCoinsIsLockedAndTheCountLabelFollowsTheItems()
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		StartRoundByClicks();
		Click("ShopButton");
		Host.Run(0.3f);
		Assert.Equal("TOMODACHINI_DENWA", Text("DryItemPanel/DescBox/name"));
		// No coins were added, so the shop's first item is too dear and its buy button is
		// disabled.
		Assert.False(Find<UIButton>("DryItemBuyButton").isEnabled);
		Assert.Equal("x0", Text("DryItemPanel/ItemCountLabel"));
		DataManager.Instance.AddItemCount(CookItem.COOKITEM.TOMODACHINI_DENWA, 1);
		Host.Run(0.2f);
		Assert.Equal("x1", Text("DryItemPanel/ItemCountLabel"));
		// In the shop an owned count sits on a red background, where the start panel uses green.
		Assert.Equal("item_count_red", Sprite("DryItemPanel/CountBackground"));
		Assert.True(UICamera.Swipe(GameObject.Find("Cook_0"), new Vector2(-700, 0)));
		Host.Run(0.3f);
		Assert.Equal("SAIMINKAKE", Text("DryItemPanel/DescBox/name"));
		Assert.Equal("???", Text("DryItemPanel/DescBox/coinLabel"));	// secret in the shop
		Click("ShopCloseButton");
		// GameObject.Find sees only active objects, so this holds whether the panel was destroyed
		// or only deactivated.
		Assert.Null(GameObject.Find("ShopPanel"));
	}
}
