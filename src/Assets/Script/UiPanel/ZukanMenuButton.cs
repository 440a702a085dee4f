/*
 * Menu button for one collection category. When enabled, it shows collected and total counts for
 * that category and shows the new icon if any entry is flagged new. Clicking passes the category
 * to the parent CollectPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZukanMenuButton : MonoBehaviour {

    public CollectPanel parentPanel;

    public DataManager.COLLECT_TYPE _index;

    public GameObject newIcon;

    private void OnEnable()
    {
        // Writes to the child named "count"; for example, 3 collected out of 10 reads "3/10".
        transform.FindChild("count").GetComponent<UILabel>().text = string.Format("{0}/{1}",DataManager.Instance.GetCollectTypeCount(_index),DataManager.Instance.GetColletTypeEiList(_index).Count);

        newIcon.SetActive(false);

        // ボタン生成時にチェック
        List<EiObject.EI_INDEX> list = DataManager.Instance.GetColletTypeEiList(_index);
        // Stops at the first new entry, since one is enough to show the icon.
        foreach(EiObject.EI_INDEX index in list)
        {
            if(DataManager.Instance.IsNewCollectEi(index))
            {
                newIcon.SetActive(true);
                break;
            }
        }
    }

    private void OnClick()
    {
        parentPanel.OnSelectMenu(_index);
    }
}
