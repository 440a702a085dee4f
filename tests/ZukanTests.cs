/*
 * Tests fill the collection book by reporting collected ei, then open it and read labels, marks
 * and detail pages under the instantiated panel. They check the counts, the new marks on the
 * button, the menus and the slots, and that these marks clear only once the detail pages are read.
 * They also check that detail pages list only collected ei of the chosen menu, and that a restart
 * keeps the collection but drops the new marks.
 */
using UnityEngine;
using Xunit;
using EI = EiObject.EI_INDEX;

// The collection book: CollectButton opens Panel/CollectPanel; ei collected as EiObject reports them.
public class ZukanTests : GameTest
{
	public ZukanTests()
	{
		// Every test starts in the main scene with the help panel closed.
		StartMainScene();
		Click("HelpCloseButton");
	}

	// what EiObject.CollectEi reports when the finger pulls a changed ei into the box
	static void Collect(params EI[] list)
	{
		foreach (EI index in list)
		{
			// Counts go to StatisticsManager and the collection notice to DataManager, with the
			// prefab's own EiObject passed in.
			StatisticsManager.Instance.AddEiCount(index);
			DataManager.Instance.NotifyCollectEi(GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(index).GetComponent<EiObject>());
		}
	}

	static void OpenZukan()
	{
		Click("CollectButton");
		Host.Step();
	}

	static Transform Part(string path)
	{
		// transform.Find gives null for a missing path, which Shown turns into false.
		return GameObject.Find("CollectPanel(Clone)").transform.Find(path);
	}

	static void ClickEi(int page, int slot)
	{
		Assert.True(UICamera.Click(Part("DragPanel/Grid/page " + page + "/Ei " + slot).gameObject));
		Host.Step();
	}

	// the finger drags across that part by dx and lifts
	static void Swipe(string path, float dx)
	{
		Assert.True(UICamera.Swipe(Part(path).gameObject, new Vector2(dx, 0)));
		Host.Step();
	}

	static bool Shown(string path)
	{
		Transform t = Part(path);
		return t != null && t.gameObject.activeInHierarchy;
	}

	static EiDetailItem DetailShown()
	{
		Assert.True(Shown("ZukanDetailPanel"));
		// The detail shown is whichever item the grid has centered.
		return Part("ZukanDetailPanel").GetComponent<ZukanDetailPanel>().uiGrid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<EiDetailItem>();
	}

	[Fact]
	public void CollectedEiShowInTheBookWithNewMarksUntilTheirDetailPageIsRead()
	{
		GameObject buttonNew = GameObject.Find("CollectButton").transform.Find("NewIcon").gameObject;
		Assert.False(buttonNew.activeSelf);
		// TERENECO is collected twice, yet the menu counts distinct kinds, so the count reads 2/5
		// while the detail count reads 2.
		Collect(EI.MINONECO, EI.TERENECO, EI.TERENECO);
		Assert.True(buttonNew.activeSelf);

		OpenZukan();
		Assert.Equal("2/5", Part("Menu MINONEKO_TOMODACHI/count").GetComponent<UILabel>().text);
		Assert.True(Shown("Menu MINONEKO_TOMODACHI/MenuNew"));
		Assert.Equal("0/4", Part("Menu OTOMODACHI/count").GetComponent<UILabel>().text);
		Assert.False(Shown("Menu OTOMODACHI/MenuNew"));
		Assert.False(Shown("ZukanDetailPanel"));

		Click("Menu MINONEKO_TOMODACHI");
		Host.Step();
		Assert.Equal("MINONECO", Part("DragPanel/Grid/page 0/Ei 0/EiTexture").GetComponent<UITexture>().mainTexture.name);
		Assert.False(Shown("DragPanel/Grid/page 0/Ei 0/Secret"));
		Assert.True(Shown("DragPanel/Grid/page 0/Ei 1/ItemNew"));
		// Uncollected slots show Secret instead of the texture.
		Assert.True(Shown("DragPanel/Grid/page 0/Ei 2/Secret"));
		Assert.False(Shown("DragPanel/Grid/page 0/Ei 2/EiTexture"));
		Assert.True(Shown("DragPanel/Grid/page 1/Ei 0/Secret"));
		Assert.False(Shown("DragPanel/Grid/page 1/Ei 1"));

		ClickEi(0, 1);
		EiDetailItem shown = DetailShown();
		Assert.Equal(new[] { "TERENECO", "6", "12", "2" }, new[] { shown.nameLabel.text, shown.expLabel.text, shown.coinLabel.text, shown.countLabel.text });
		Assert.Equal("TERENECO", shown.uiTexture.mainTexture.name);
		// Reading one new detail page leaves the button mark on until the other new one, MINONECO,
		// is read.
		Assert.True(buttonNew.activeSelf);
		Swipe("ZukanDetailPanel/DragPanel", 640);	// back to the detail page before
		Assert.Equal("MINONECO", DetailShown().nameLabel.text);
		Assert.False(buttonNew.activeSelf);
		Click("Menu MINONEKO_TOMODACHI");
		Host.Step();
		Assert.False(Shown("DragPanel/Grid/page 0/Ei 0/ItemNew") || Shown("DragPanel/Grid/page 0/Ei 1/ItemNew"));
		// A left swipe of 640 moves the slot grid on to page 1.
		Swipe("DragPanel/Grid/page 0", -640);
		Assert.Equal("page 1", Part("DragPanel/Grid").GetComponent<UICenterOnChild>().centeredObject.name);

		Click("CollectCloseButton");
		Host.Step();
		OpenZukan();
		Assert.False(Shown("Menu MINONEKO_TOMODACHI/MenuNew"));
	}

	[Fact]
	public void DetailPagesHoldOnlyTheCollectedEiOfTheChosenType()
	{
		Collect(EI.TERENECO, EI.NECOSITYAKU, EI.NYANT);
		OpenZukan();
		Click("Menu MINONEKO_TOMODACHI");
		Host.Step();
		// Slot 0, MINONECO, was not collected here, so no detail panel opens.
		ClickEi(0, 0);
		Assert.False(Shown("ZukanDetailPanel"));

		ClickEi(0, 2);
		Assert.Equal("NECOSITYAKU", DetailShown().nameLabel.text);
		// The detail grid holds just TERENECO and NECOSITYAKU.
		Assert.Equal(2, Part("ZukanDetailPanel/DragPanel/Grid").childCount);

		Click("Menu OTOMODACHI");
		Host.Step();
		ClickEi(0, 0);
		Assert.Equal("NYANT", DetailShown().nameLabel.text);
		Assert.Equal(1, Part("ZukanDetailPanel/DragPanel/Grid").childCount);
	}

	[Fact]
	public void CollectionIsKeptAcrossARestartWithoutTheNewMarks()
	{
		Collect(EI.NN);
		Restart();
		StartMainScene();
		// After the restart the collection remains but no new mark is restored.
		Assert.False(GameObject.Find("CollectButton").transform.Find("NewIcon").gameObject.activeSelf);
		OpenZukan();
		Assert.Equal("1/3", Part("Menu SAIMIN_NAKAMA/count").GetComponent<UILabel>().text);
		Assert.False(Shown("Menu SAIMIN_NAKAMA/MenuNew"));
		Click("Menu SAIMIN_NAKAMA");
		Host.Step();
		Assert.False(Shown("DragPanel/Grid/page 0/Ei 0/ItemNew"));
		ClickEi(0, 0);
		Assert.Equal("NN", DetailShown().nameLabel.text);
	}
}
