/*
 * One page of the collection view, holding up to four item slots. Awake hides every slot. Each
 * AddChildItem call then fills and shows the next slot in order, passing the entry, its collected
 * flag, its count index and its new flag to the slot's CollectItemUI.
 */
using UnityEngine;

public class ZukanPageObject : MonoBehaviour {

    /// <summary>
    /// childItemList needs at least this many elements, because AddChildItem indexes it from 0 up
    /// to 3.
    /// </summary>
    private const int MAX_CHILD_ITEM_COUNT = 4;
    public GameObject[] childItemList;

    private int currentIndex = 0;


    /// <summary>
    /// すべての子アイテムを非アクティブ化.
    /// </summary>
    private void Awake()
    {
        foreach(GameObject ob in childItemList)
        {
            ob.SetActive(false);
        }
    }

    /// <summary>
    /// 子アイテムの表示を追加.
    /// </summary>
    /// <param name="_index">Index.</param>
    /// <param name="bCollect">If set to <c>true</c> b collect.</param>
    /// <param name="itemCountIndex">Item count index.</param>
    public void AddChildItem(EiObject.EI_INDEX _index,bool bCollect ,int itemCountIndex)
    {
        // A fifth call logs an error and adds nothing, so each page holds at most four items.
        if(currentIndex >= MAX_CHILD_ITEM_COUNT)
        {
            Debug.LogError("error zukan item. child count over");
            return;
        }

        childItemList[currentIndex].SetActive(true);
        childItemList[currentIndex].GetComponent<CollectItemUI>().SetItem(_index,bCollect,itemCountIndex,DataManager.Instance.IsNewCollectEi(_index));
        currentIndex++;
    }
}
