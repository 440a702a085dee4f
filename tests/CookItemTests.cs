using System;
using UnityEngine;
using Xunit;

// Job 12: the cook item panel of the current stage (not in the example: built here as its scripts look it up).
public class CookItemTests : GameTest
{
	// items Cook_0.. on a centring grid, the description box, the item's button, the buy button, the count label, a page button
	static GameObject OpenCookPanel(Type selectPanel, params CookItem[] items)
	{
		GameObject root = Build.Root("CookPanel", typeof(CookPanel), selectPanel);
		UIDraggablePanel drag = Build.Child<UIDraggablePanel>(root, "DragPanel");
		UIGrid grid = Build.Child<UIGrid>(drag.gameObject, "Grid", typeof(UICenterOnChild));
		for (int i = 0; i < items.Length; i++)
		{
			items[i].gameObject.name = "Cook_" + i;
			items[i].transform.parent = grid.transform;
			Build.At(items[i].gameObject, grid.cellWidth * i, 0).SetActive(true);
		}
		root.GetComponent<CookPanel>().stageUiGrid = new[] { grid };
		SelectPanelBase select = root.GetComponent<SelectPanelBase>();
		select._grid = grid;
		select.descBox = Build.Child<ItemDescChanger>(root, "DescBox");
		foreach (string label in new[] { "name", "desc", "coinLabel", "countLabel" }) Build.Label(select.descBox.gameObject, label);
		select.descBox.secretText = "???";
		select.indigateBall = Build.Child<IndigateBall>(root, "IndigateBall");
		select.indigateBall.ballPrefab = Build.Prefab(Build.Root("Ball", typeof(UISprite)));
		select._executeButton = Build.Button(root, "BuyButton").GetComponent<UIButton>();
		Build.Label(select._executeButton.gameObject, "Label");
		if (select is SelectCookPanel)
		{
			GameObject use = ((SelectCookPanel)select).buttonObject = Build.Button(root, "UseButton");
			Build.Child(use, "Background", typeof(UISprite));
			Build.Label(use, "Label", "Use");
		}
		ItemCountLabel count = Build.Child<ItemCountLabel>(root, "ItemCountLabel", typeof(UILabel));
		count.cookpanel = root.GetComponent<CookPanel>();
		count._center = grid.GetComponent<UICenterOnChild>();
		count._background = Build.Child<UISprite>(root, "CountBackground");
		count.countFormat = "x{0}";
		PageMoveButtonForDragPanel page = Build.Button(root, "PageRightButton").AddComponent<PageMoveButtonForDragPanel>();
		Build.Child(page.gameObject, "Arrow", typeof(UISprite));
		page._panel = drag;
		page._grid = grid;
		page._direction = PageMoveButtonForDragPanel.DIRECTION.RIGHT;
		Build.Activate(root);
		Host.Run(0.3f);
		return root;
	}

	static CookItem Item(CookItem.COOKITEM index, int coin, int count)
	{
		CookItem item = Build.Root("item", typeof(CookItem)).GetComponent<CookItem>();
		item.cookIndex = index;
		item.name = index.ToString();
		item.desc = "about " + index;
		item.coinCost = coin;
		item.itemCount = count;
		return item;
	}

	static string Text(string name)
	{
		return Find<UILabel>(name).text;
	}

	[Fact]
	public void CentredItemShowsItsDescriptionCountAndButton()
	{
		StartMainScene();
		DataManager.Instance.AddItemCount(CookItem.COOKITEM.HORUMON_A, 3);
		OpenCookPanel(typeof(SelectCookPanel), Item(CookItem.COOKITEM.HORUMON_A, 100, 5), Item(CookItem.COOKITEM.MIZU_NOMASERU, 999999, 1));
		Assert.Equal("HORUMON_A", Text("name"));
		Assert.Equal("about HORUMON_A", Text("desc"));
		Assert.Equal("[ff0000]100[3a3e39] kcal", Text("coinLabel"));
		Assert.Equal("5count", Text("countLabel"));
		Assert.Equal("btn_using", Find<UISprite>("Background").spriteName);
		Assert.False(GameObject.Find("UseButton").transform.FindChild("Label").gameObject.activeSelf);
		Assert.Equal("x3", Text("ItemCountLabel"));
		Assert.Equal("item_count_grn", Find<UISprite>("CountBackground").spriteName);

		Click("PageRightButton");
		Host.Run(0.3f);
		Assert.Equal("MIZU_NOMASERU", Text("name"));
		Assert.Equal("???", Text("coinLabel"));
		Assert.Equal("00.btn copy", Find<UISprite>("Background").spriteName);
		Assert.True(GameObject.Find("UseButton").transform.FindChild("Label").gameObject.activeSelf);
		Assert.Equal("x0", Text("ItemCountLabel"));
		Assert.Equal("item_count_bk", Find<UISprite>("CountBackground").spriteName);
	}

	[Fact]
	public void DryItemPanelLocksAnItemBeyondTheCoinsAndTheCountLabelFollowsPurchases()
	{
		StartMainScene();
		OpenCookPanel(typeof(SelectDryItemPanel), Item(CookItem.COOKITEM.SAIMINKAKE, 500, 1));
		Assert.Equal("SAIMINKAKE", Text("name"));
		Assert.False(Find<UIButton>("BuyButton").isEnabled);
		Assert.Equal("x0", Text("ItemCountLabel"));
		DataManager.Instance.AddItemCount(CookItem.COOKITEM.SAIMINKAKE, 1);
		Host.Run(0.2f);
		Assert.Equal("x1", Text("ItemCountLabel"));
		Assert.Equal("item_count_red", Find<UISprite>("CountBackground").spriteName);
	}
}
