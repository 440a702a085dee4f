/*
 * Keeps a page indicator and the help popup's page index in step with whichever grid child the
 * centering component has centered, reading the page number from that child's name. Start
 * recenters and syncs once, Update resyncs when the centered child changes, and OnEnable rebuilds
 * the indicator when the object is shown again.
 */
using UnityEngine;

public class HelpDragPanel : MonoBehaviour {

    public UIGrid _grid;
    private UICenterOnChild _centerUtil;
    public IndigateBall indigateBall;

    public HelpPopupPanel parentPanel;

    private GameObject centerItem;

	// Use this for initialization
	void Start () {
        _centerUtil = _grid.GetComponent<UICenterOnChild>();
        _centerUtil.Recenter();
        centerItem = _centerUtil.centeredObject;
        if (centerItem)
        {            
            // Each child name needs five characters before a number. For example, "abcde3" gives
            // page 3; any other form makes int.Parse throw.
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring(5)));
            parentPanel.SetPageIndex(int.Parse(centerItem.name.Substring(5)));
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (centerItem != _centerUtil.centeredObject)
        {
            centerItem = _centerUtil.centeredObject;
            indigateBall.ChangeIndex(int.Parse(centerItem.name.Substring(5)));
            parentPanel.SetPageIndex(int.Parse(centerItem.name.Substring(5)));
        }
	}

    void OnEnable()
    {
        if (centerItem)    
        {
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring(5)));
            parentPanel.SetPageIndex(int.Parse(centerItem.name.Substring(5)));
        }
    }
}
