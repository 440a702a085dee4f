/*
 * Drives a carousel-style item picker: it tracks which grid child a UICenterOnChild has centred,
 * mirrors that item into a description box and an index indicator, and sets the execute button's
 * enabled state and label from the player's coins and level. Update polls the centred object and
 * calls ChangeItem whenever it differs from the cached centerItem. OnDisable clears that cache so
 * the item is re-evaluated after the panel returns. Subclasses hook in through OnAwake,
 * OnBaseEnable and OnChangeItem.
 */
using UnityEngine;

public class SelectPanelBase : MonoBehaviour {
    public UIGrid _grid;

    /// <summary>
    /// Taken from the grid in Start; ChangeItem does nothing until this is set.
    /// </summary>
    private UICenterOnChild _centerUtil;
    /// <summary>
    /// Last centred grid child seen; compared by reference with the centred object every frame.
    /// </summary>
    private GameObject centerItem;

    public UIButton _executeButton;
    public ItemDescChanger descBox;
    public IndigateBall indigateBall;
    /// <summary>
    /// When true, Start keeps the button state ChangeItem chose instead of recomputing it.
    /// </summary>
    public bool bAllwaysEnableButton;

    public string disableButtonImageName = "ui_ei_button_disable";
    public string buyButtonText = "Buy";
    public string levelLockText = "Lock";
    
	// Use this for initialization
	void Start () {
        // The grid must carry a UICenterOnChild or the Recenter call below throws.
        _centerUtil = _grid.GetComponent<UICenterOnChild>();
        _centerUtil.Recenter();

        centerItem = _centerUtil.centeredObject;

        if (centerItem)
        {
            // Child names must be "Boat_" followed by digits, e.g. "Boat_3" gives index 3; any
            // other name makes int.Parse throw.
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring("Boat_".Length)));
            ChangeItem();

            // Runs after ChangeItem and overrides its enable choice: the button ends up enabled
            // only when both coin and level suffice, while ChangeItem leaves it enabled when only
            // coins are short.
            if (!bAllwaysEnableButton)
            {
                if (centerItem.GetComponent<BaseItem>().coinCost <= DataManager.Instance.GetUserCoin() && centerItem.GetComponent<BaseItem>().levelLock <= GameManager.Instance.GetExpManager().GetLevel())
                {
                    _executeButton.isEnabled = true;
                }
                else
                {
                    _executeButton.isEnabled = false;
                }

            }

        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!_centerUtil)
            Debug.Log("cetnerutil");

        // Reference comparison, so a null cache with a non-null centred object also triggers a
        // refresh.
        if (centerItem != _centerUtil.centeredObject)
        {
            ChangeItem();
        }
	}

    void ChangeItem()
    {
        if(_centerUtil == null)
            return;
        centerItem = _centerUtil.centeredObject;
        BaseItem centerBaseItem = centerItem.GetComponent<BaseItem>();

        descBox.ChangeItemLabel(centerBaseItem.name, centerBaseItem.desc, centerBaseItem.coinCost,0, string.Empty);

        string name = centerItem.name;

        indigateBall.ChangeIndex(int.Parse(name.Substring("Boat_".Length)));

        
        // Affordable and unlocked: enabled with the buy label.
        if (centerBaseItem.coinCost <= DataManager.Instance.GetUserCoin() && centerBaseItem.levelLock <= GameManager.Instance.GetExpManager().GetLevel())
        {            
            _executeButton.isEnabled = true;            
            _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;
            if (_executeButton.transform.FindChild("Sprite"))
            {
            }
        }
        else
        {

            if(_executeButton.transform.FindChild("Sprite"))
                _executeButton.transform.FindChild("Sprite").gameObject.SetActive(true);

            // Coins alone being short still leaves the button enabled with the buy label; only the
            // level check below disables it.
            _executeButton.isEnabled = true;
            _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;

            // Level lock wins: the button is disabled and shows levelLockText.
            if (centerBaseItem.levelLock > GameManager.Instance.GetExpManager().GetLevel())
            {
                _executeButton.isEnabled = false;
                _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = levelLockText;

                if(_executeButton.transform.FindChild("Sprite"))
                {
                }
            }
            
        }

        // Called last, after the label and button are updated, so overrides see the final button
        // state.
        OnChangeItem(centerBaseItem);
        
    }

    protected virtual void OnChangeItem(BaseItem item)
    { }

    /// <summary>
    /// Returns 0 with an error log when nothing is centred, so callers cannot tell that from an
    /// item whose index is 0.
    /// </summary>
    public int GetSelectItemType()
    {
        if (centerItem)
        {
            return centerItem.GetComponent<BaseItem>().GetItemIndex();
        }

        Debug.LogError("select item is Null");
        return 0;
    }

    public virtual BaseItem GetSelectItem()
    {
        if (centerItem == null)
            return null;

        return centerItem.GetComponent<BaseItem>();
    }

    void OnDisable()
    {
        // Forces the next Update after re-enabling to call ChangeItem again, even when the same
        // item stays centred.
        centerItem = null;
        if (_centerUtil != null)
        {
            _centerUtil.Recenter();
        }        
    }

    void OnEnable()
    {
        // Unity runs OnEnable before Start on first activation, so centerItem is still null then
        // and only the "boat null" log runs.
        OnBaseEnable();

        if (centerItem)
        {
            indigateBall.SetIndigate(_grid.transform.childCount, int.Parse(centerItem.name.Substring("Boat_".Length)));

            BaseItem centerBaseItem = centerItem.GetComponent<BaseItem>();

            descBox.ChangeItemLabel(centerBaseItem.name, centerBaseItem.desc, centerBaseItem.coinCost,0,string.Empty);

            // Sets only the label; the enabled state is left to ChangeItem.
            if (centerItem.GetComponent<BaseItem>().levelLock > GameManager.Instance.GetExpManager().GetLevel())
            {
                if (_executeButton.transform.FindChild("Label"))
                {
                    _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = levelLockText;
                }
            }
            else
            {
                _executeButton.transform.FindChild("Label").GetComponent<UILabel>().text = buyButtonText;
                if (_executeButton.transform.FindChild("Sprite"))
                {
                }
            }
        }
        else
        {
            Debug.Log("boat null");
        }

    }


    protected virtual void OnAwake()
    {
    }

    protected virtual void OnBaseEnable()
    { }

    void Awake()
    {
        OnAwake();
    }
}
