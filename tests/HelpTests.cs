using System.Linq;
using UnityEngine;
using Xunit;

public class HelpTests : GameTest
{
	static HelpPopupPanel Popup()
	{
		return GameObject.Find("HelpPanel(Clone)").transform.Find("HelpPopup").GetComponent<HelpPopupPanel>();
	}

	// the page in the popup's window (the drag panel's clipping sits at the popup's centre)
	static string CentredPage()
	{
		float x = Popup().transform.position.x;
		// The page nearest in world x to the popup's centre.
		return Popup()._grid.transform.Cast<Transform>().OrderBy(p => Mathf.Abs(p.position.x - x)).First().name;
	}

	// the indicator: a lit ball "o" for the page shown, "-" for the others
	static string Balls()
	{
		return string.Concat(Find<IndigateBall>("HelpPopup/IndigateBall").transform.Cast<Transform>()
			.Select(b => b.GetComponent<UISprite>().spriteName == "03.collection_indca01 copy" ? "o" : "-"));
	}

	// the finger drags the pages by some pages' width and lifts
	static void Swipe(int pages)
	{
		// 640 per page. A negative x goes on to later pages, so Swipe(-1) goes back one page.
		Assert.True(UICamera.Swipe(GameObject.Find("HelpPopup/DragPanel/Grid/page 0"), new Vector2(-640f * pages, 0)));
		Host.Step();
	}

	[Fact]
	public void FirstGameShowsTheHelpWhosePagesOpenFromItsButtons()
	{
		StartMainScene();
		Assert.NotNull(GameObject.Find("ConceptPanel"));
		Assert.Null(GameObject.Find("HelpPopup"));

		Click("HelpButton_1");
		Host.Step();
		Assert.NotNull(GameObject.Find("HelpPopup"));
		Assert.Equal("page 1", CentredPage());
		Assert.Equal("-o-", Balls());

		Click("HelpCloseButton");
		Host.Step();
		Assert.Null(GameObject.Find("HelpPanel(Clone)"));
	}

	[Fact]
	public void SwipedPagesMoveTheIndicatorAndTheButtonsGoOnFromThere()
	{
		StartMainScene();
		Click("HelpButton_0");
		Host.Step();
		Assert.Equal("o--", Balls());
		Swipe(2);
		Assert.Equal("page 2", CentredPage());
		Assert.Equal("--o", Balls());
		// From page 2, back one to page 1.
		Swipe(-1);
		Assert.Equal("-o-", Balls());

		Click("HelpButton_0");
		Host.Step();
		// A button jumps straight to its own page, wherever the swipes left the grid.
		Assert.Equal("page 0", CentredPage());
	}

	[Fact]
	public void HelpShowsOnlyInTheFirstGame()
	{
		StartMainScene();
		// Restart keeps the save folder, so the second start is not the first game.
		Restart();
		StartMainScene();
		Assert.Null(GameObject.Find("HelpPanel(Clone)"));
	}
}
