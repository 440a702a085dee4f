/*
 * Tests the boat carousel of the stage select. The centred boat decides the description text, the
 * start button's label and enabled state, and the lit indicator ball, and the centred stage is
 * remembered across a restart. Page buttons and a swipe move the centre and stop at stage 0 and
 * stage 4. The ura button flips the centred boat's sprite and swaps the basic message box for the
 * yami text boxes until another boat is centred.
 */
using UnityEngine;
using Xunit;

// The stage select (Panel/YamiTicketPanel, opened by ShopButton) and its ura mode.
public class StageSelectTests : GameTest
{
	static string Text(string name)
	{
		return Find<UILabel>("YamiTicketPanel(Clone)/DescBox/" + name).text;
	}

	static string StartLabel()
	{
		return Find<UIButton>("YamiStartButton").transform.FindChild("Label").GetComponent<UILabel>().text;
	}

	// the indicator ball that is lit
	static int LitBall()
	{
		Transform balls = GameObject.Find("YamiTicketPanel(Clone)/IndigateBall").transform;
		// Scans the balls in child order and returns the first whose sprite is the lit one, or -1
		// when none is lit.
		for (int i = 0; i < balls.childCount; i++)
			if (balls.GetChild(i).GetComponent<UISprite>().spriteName == "03.collection_indca01 copy") return i;
		return -1;
	}

	static void OpenStageSelect()
	{
		StartMainScene();
		Click("ShopButton");
		// The 0.3 s wait lets the panel finish opening before its text is read; each page click
		// gets the same wait.
		Host.Run(0.3f);
	}

	[Fact]
	public void CentredBoatDrivesDescriptionStartButtonBallsAndStageHistory()
	{
		OpenStageSelect();
		Assert.Equal("Stage 0", Text("name"));
		Assert.Equal("Washing line of stage 0", Text("desc"));
		Assert.Equal("Start", StartLabel());
		Assert.True(Find<UIButton>("YamiStartButton").isEnabled);
		Assert.Equal(0, LitBall());

		Click("PageRightButton");
		Host.Run(0.3f);
		Assert.Equal("Stage 1", Text("name"));
		Assert.Equal("Lock", StartLabel());
		Assert.False(Find<UIButton>("YamiStartButton").isEnabled);
		Assert.Equal(1, LitBall());

		Click("SelectCloseButton");
		Restart();
		OpenStageSelect();
		Assert.Equal("Stage 1", Text("name"));
		Assert.Equal(1, LitBall());
		// UICamera.Click returns false when the click does not go through: the locked stage's
		// start button is disabled.
		Assert.False(UICamera.Click(GameObject.Find("YamiStartButton")));	// level-locked: not started
	}

	[Fact]
	public void SwipeAndPageButtonsStopAtBothEnds()
	{
		OpenStageSelect();
		Assert.False(UICamera.Click(GameObject.Find("PageLeftButton")));
		// The -1700 swipe is longer than the row of boats, yet it stops at the last boat, stage 4.
		Assert.True(UICamera.Swipe(GameObject.Find("Boat_0"), new Vector2(-1700, 0)));	// past the last boat
		Host.Run(0.3f);
		Assert.Equal("Stage 4", Text("name"));
		Assert.Equal(4, LitBall());
		Assert.False(UICamera.Click(GameObject.Find("PageRightButton")));
		// At the last boat, the right page button refuses clicks and its first child is hidden.
		Assert.False(GameObject.Find("PageRightButton").transform.GetChild(0).gameObject.activeSelf);
		Click("PageLeftButton");
		Host.Run(0.3f);
		Assert.Equal("Stage 3", Text("name"));
	}

	[Fact]
	public void UraModeTurnsTheCentredBoatAndItsTextBoxesUntilAnotherBoatIsCentred()
	{
		OpenStageSelect();
		Click("PageRightButton");
		Host.Run(0.3f);
		UISprite boat1 = GameObject.Find("Boat_1").transform.FindChild("character").GetComponent<UISprite>();
		Click("UraButton");
		Host.Run(1f);
		Assert.Equal("boat_1_ura", boat1.spriteName);
		Assert.Null(GameObject.Find("BasicMessageBox"));
		Click("YamiNextButton");
		Assert.NotNull(GameObject.Find("YamiTextBox2"));
		Assert.Null(GameObject.Find("YamiTextBox1"));

		Click("UraButton");
		Host.Run(1f);
		Assert.Equal("boat_1", boat1.spriteName);
		Assert.NotNull(GameObject.Find("BasicMessageBox"));

		// Ura is turned on again before paging, so the checks show that centring boat 2 leaves it
		// un-flipped and brings the basic box back.
		Click("UraButton");
		Host.Run(1f);
		Click("PageRightButton");
		Host.Run(0.3f);
		Assert.Equal("boat_2", GameObject.Find("Boat_2").transform.FindChild("character").GetComponent<UISprite>().spriteName);
		Assert.NotNull(GameObject.Find("BasicMessageBox"));
		Assert.Null(GameObject.Find("YamiTextBox1"));
	}
}
