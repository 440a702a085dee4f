/*
 * One cell of a book page: a collected ei shows its texture, and an uncollected one shows the
 * secret mark instead. A click on a collected cell asks parentPanel for the detail page at
 * itemCountIndex; uncollected cells ignore clicks.
 */
using UnityEngine;

// 図鑑ページの一つのえい（未収集なら？マーク）
public class CollectItemUI : MonoBehaviour
{
	public UITexture uiTexture;
	public GameObject secretMark;
	public GameObject newIcon;
	public CollectPanel parentPanel;

	bool bCollect;
	int itemCountIndex;

	public void SetItem(EiObject.EI_INDEX index, bool _bCollect, int _itemCountIndex, bool bNew)
	{
		bCollect = _bCollect;
		itemCountIndex = _itemCountIndex;
		uiTexture.gameObject.SetActive(bCollect);
		secretMark.SetActive(!bCollect);
		newIcon.SetActive(bNew);
		if(bCollect)
		{
			uiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(index);
		}
	}

	void OnClick()
	{
		if(bCollect)
		{
			parentPanel.ShowDetail(itemCountIndex);
		}
	}
}
