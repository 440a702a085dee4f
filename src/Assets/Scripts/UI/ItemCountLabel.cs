/*
 * Shows the stock count of the item centered in the cook panel's current stage grid. It polls
 * about every 0.1 seconds and picks a background sprite that depends on the count.
 */
using UnityEngine;

public class ItemCountLabel : MonoBehaviour {
    public CookPanel cookpanel;
    public UICenterOnChild _center;
    private UILabel _label;
    private float _checkTime;
    public UISprite _background;

    public string countFormat;
    
	// Use this for initialization
	void Start () {
        _label = GetComponent<UILabel>();
        _center.Recenter();
        CheckItemCount();
	}
	
	// Update is called once per frame
	void Update () {
        _checkTime += Time.deltaTime;
        if (_checkTime >= 0.1f)
        {
            _checkTime = 0.0f;
            CheckItemCount();
        }
	}

    public void PrintCount(int _count)
    {
        _label.text = string.Format(countFormat,_count);
        // A count of 3 or more selects the green sprite, 1 or 2 the red one, and 0 or below the
        // last one. For example, a count of 2 gives "item_count_red".
        if (_count >= 3)
        {
            _background.spriteName = "item_count_grn";
        }
        else if (_count > 0)
        {
            _background.spriteName = "item_count_red";
        }
        else
        {
            _background.spriteName = "item_count_bk";
        }
    }

    private void CheckItemCount()
    {
        // While nothing is centered, the label keeps its last text.
        if (cookpanel.GetCurrentStageUiGrid().GetComponent<UICenterOnChild>().centeredObject == null)
        {
            return;
        }
        int count = DataManager.Instance.GetItemCount(cookpanel.GetCurrentStageUiGrid().GetComponent<UICenterOnChild>().centeredObject.GetComponent<CookItem>().cookIndex);
        PrintCount(count);
    }
}
