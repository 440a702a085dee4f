/*
 * Scrolls a draggable panel by whole grid cells to reach a requested help page, then shows itself.
 * SetPageIndex lets a swipe update the stored page without scrolling.
 */
using UnityEngine;

public class HelpPopupPanel : MonoBehaviour {

    public UIDraggablePanel _dragpanel;
    public UIGrid _grid;
    
    private int currentPage;

	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowHelpPanel(int pagenumber)
    {
        Debug.Log("showhelp");

        // Going from page 1 to page 3 moves the content left by two cell widths. An equal page
        // takes the else branch and moves by zero.
        bool direction = false;
        if (pagenumber > currentPage)
        {
            direction = true;
        }
        else if (pagenumber < currentPage)
        {
            direction = false;
        }

        if (direction)
        {
            _dragpanel.MoveRelative(Vector3.left * _grid.cellWidth * (pagenumber - currentPage));
        }
        else
        {
            _dragpanel.MoveRelative(Vector3.right * _grid.cellWidth * (currentPage - pagenumber));
        }
        currentPage = pagenumber;
        gameObject.SetActive(true);
    }

    public void SetPageIndex(int _index)
    {
        currentPage = _index;
    }
}
