/*
 * On a click, buys the selected cook item. It stops when nothing is selected or some of that item
 * still remains. When cost exceeds coins (cost 150 with 100 coins), it pops up a message with the
 * cost. Otherwise it pays, adds itemCount and sends ChangeItem to the panel so the panel
 * refreshes.
 */
using UnityEngine;

// アイテムの購入ボタン：パネルの中央のアイテムをカロリーで買う（使用中のアイテムは買わない）
public class ItemBuyButton : MonoBehaviour
{
	public SelectPanelBase selectPanel;

	void OnClick()
	{
		CookItem item = (CookItem)selectPanel.GetSelectItem();
		if (item == null || DataManager.Instance.IsRemainItem(item.cookIndex))
			return;

		if (item.coinCost > DataManager.Instance.GetUserCoin())
		{
			GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
			panel.GetComponent<PopupMessagePanel>().PopupMessagekCal(item.coinCost);
			return;
		}

		DataManager.Instance.DecreaseCoin(item.coinCost);
		DataManager.Instance.AddItemCount(item.cookIndex, item.itemCount);
		selectPanel.SendMessage("ChangeItem");
	}
}
