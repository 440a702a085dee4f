/*
 * Fills the book for one collect type. It clears the old pages, builds a page from pagePrefab for
 * every four eis DataManager lists, marks each ei as collected or not, and lays the pages out.
 * Each item links back here, so a click can open the detail panel for the remembered type.
 */
using UnityEngine;
using System.Collections.Generic;

// 図鑑パネル：選んだ種類のえいを4つずつページに並べる
public class CollectPanel : MonoBehaviour
{
	public GameObject pagePrefab;
	public UIGrid pageGrid;
	public UIDraggablePanel dragPanel;
	public ZukanDetailPanel detailPanel;

	DataManager.COLLECT_TYPE currentType;

	public void OnSelectMenu(DataManager.COLLECT_TYPE type)
	{
		currentType = type;
		// DestroyImmediate removes the old pages at once, so Reposition below lays out only the
		// new ones.
		for(int i = pageGrid.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(pageGrid.transform.GetChild(i).gameObject);
		}

		List<EiObject.EI_INDEX> list = DataManager.Instance.GetColletTypeEiList(type);
		ZukanPageObject page = null;
		int collectCount = 0;
		for(int i = 0; i < list.Count; i++)
		{
			// A page opens at items 0, 4, 8 and so on; item 5 lands on "page 1".
			if(i % 4 == 0)
			{
				GameObject ob = (GameObject)Instantiate(pagePrefab);
				ob.transform.parent = pageGrid.transform;
				ob.transform.localScale = Vector3.one;
				ob.transform.localPosition = Vector3.zero;
				ob.name = string.Format("page {0}", i / 4);
				page = ob.GetComponent<ZukanPageObject>();
				foreach(GameObject item in page.childItemList)
				{
					item.GetComponent<CollectItemUI>().parentPanel = this;
				}
			}

			bool bCollect = DataManager.Instance.IsCollectEi(list[i]);
			// Collected items get running numbers that count only collected eis, and the others
			// get -1: collected, missing, collected gives 0, -1, 1.
			page.AddChildItem(list[i], bCollect, bCollect ? collectCount++ : -1);
		}

		pageGrid.Reposition();
		dragPanel.ResetPosition();
	}

	public void ShowDetail(int itemCountIndex)
	{
		detailPanel.ShowPanel(currentType, itemCountIndex);
	}
}
