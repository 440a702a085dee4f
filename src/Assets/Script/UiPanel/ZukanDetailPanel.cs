/*
 * Shows a horizontally scrolling detail view of the collected items of one collection type, with
 * one grid child per collected item. ShowPanel rebuilds the grid on first use or when the type
 * changes, scrolls by whole cell widths to the requested index, and activates the panel.
 * FixedUpdate tracks which child is centered, derives the page index from that child's name, and
 * marks the item as read. After a rebuild, the grid is repositioned again on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

// 図鑑の詳細表示パネル.
public class ZukanDetailPanel : MonoBehaviour {

    public GameObject detailPrefab;

    public DataManager.COLLECT_TYPE currentCollectPage;

    private int currentIndexPage;

    public UIGrid uiGrid;

    public UIDraggablePanel dragPanel;

    private UICenterOnChild _center;

    private GameObject centerObject;

    bool bFirstSetting;

    bool bNextFrameUpdate;

    void FixedUpdate()
    {
        if(centerObject != _center.centeredObject)
        {
            centerObject = _center.centeredObject;

            // Relies on the "item N" names set in InitDragPanel: Substring(5) of "item 3" is "3".
            currentIndexPage = int.Parse(centerObject.name.Substring(5));

            DataManager.Instance.ReadNewCollectEi(centerObject.GetComponent<EiDetailItem>().GetEiIndex());
        }

        // 次のフレームで並び替えをする
        // この処理が終了した後に行わないと图鉑が正常に出力できない
       if(bNextFrameUpdate)
       {
           uiGrid.Reposition();
           _center.Recenter();
           bNextFrameUpdate = false;
       }
    }

    private void OnEnable()
    {
        if(_center == null)
        {
            _center = uiGrid.GetComponent<UICenterOnChild>();
        }
        
        _center.Recenter();
    }

    void Start () 
    {
        // The panel starts hidden; ShowPanel is what makes it active.
        gameObject.SetActive(false);
    }

    public void ShowPanel(DataManager.COLLECT_TYPE collectType,int index)
    {
        if(currentCollectPage != collectType|| bFirstSetting == false)
        {
            // Grid のリセットが動かないと、centerofchildの値が更新されない	
            InitDragPanel(collectType);
            uiGrid.Reposition();
            bFirstSetting = true;
            bNextFrameUpdate = true;
            currentIndexPage = 0;
            dragPanel.ResetPosition();
        }

        bool bRight = false;
        // The scroll distance is the index difference times the cell width. For example, with
        // 200-wide cells, going from page 1 to page 4 moves 600 left, and from 4 to 1 moves 600
        // right.
        if(index > currentIndexPage)
        {
            bRight = true;
        }

        if(bRight)
        {
            dragPanel.MoveRelative(Vector3.left * (index - currentIndexPage) * uiGrid.cellWidth);
        }
        else
        {
            dragPanel.MoveRelative(Vector3.right * (currentIndexPage - index) * uiGrid.cellWidth);
        }

        if(_center == null)
        {
            _center = uiGrid.GetComponent<UICenterOnChild>();
        }

            _center.Recenter();


        gameObject.SetActive(true);
    }

    private void InitDragPanel(DataManager.COLLECT_TYPE collectType )
    {
        // グリッドの子を一旦全て削除する
        foreach(Transform child in uiGrid.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are detached now,
        // leaving the new items as the only ones the grid repositions.
        uiGrid.transform.DetachChildren();

        List<EiObject.EI_INDEX> typeList = DataManager.Instance.GetColletTypeEiList(collectType);
        int count = 0;
        foreach(EiObject.EI_INDEX index in typeList)
        {
            // チェックをしなくても実際はプレファブが反映される仕様だが、
            // わかりやすさ重視のためチェックにしています。
            if(DataManager.Instance.IsCollectEi(index))
            {
                GameObject ob = (GameObject)Instantiate(detailPrefab);
                ob.transform.parent = uiGrid.transform;
                ob.transform.localScale = Vector3.one;
                ob.transform.localPosition = Vector3.zero;
                // count increases only for collected items, so names run 0, 1, 2 … with no gaps
                // even when uncollected entries in typeList are skipped.
                ob.name = string.Format("item {0}",count++);


                // 魚　情報
                GameObject prefab = GameManager.Instance.GetEiPrefabsManager().GetEiPrefabs(index);

                if(prefab == null)
                {
                    Debug.LogError("prefab is null " + index.ToString());
                    // A missing prefab stops the rebuild with the grid partly filled and
                    // currentCollectPage unchanged, so the next ShowPanel rebuilds again.
                    return;
                }

                EiObject eiObject = prefab.GetComponent<EiObject>();

                ob.GetComponent<EiDetailItem>().SetShowItem(index,eiObject.expPoint,eiObject.coinPoint,StatisticsManager.Instance.GetEiCount(index),eiObject.eiName,eiObject.eiDesc);
            }
        }

        currentCollectPage = collectType;
    }

    public void SetIndexPage(int index)
    {
        currentIndexPage = index;
    }

}
