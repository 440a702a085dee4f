/*
 * Fills an item description view with its name, description, a coin figure and an optional count,
 * then shows it. Awake finds the child labels by name, so "name", "desc" and "coinLabel" must
 * exist as children. "countLabel" may be missing, and then every count step is skipped. The coin
 * figure is formatted with coinFormat, which wraps the number in colour tags.
 */
using UnityEngine;

public class ItemDescChanger : MonoBehaviour {
    
    private UILabel _nameLabel;
    private UILabel _descLabel;
    private UILabel _coinLabel;
    
    private UILabel _countLabel;

    public UISprite buttonSprite;

    public string secretText;
    public string coinFormat = "[ff0000]{0:N0}[3a3e39] kcal";
    public string countFormat = "{0}count";

    public bool bCountShow = true;
	// Use this for initialization
	void Awake () {
        _nameLabel = transform.FindChild("name").GetComponent<UILabel>();
        _descLabel = transform.FindChild("desc").GetComponent<UILabel>();
        _coinLabel = transform.FindChild("coinLabel").GetComponent<UILabel>();
        // Without a "countLabel" child, _countLabel stays null and ChangeItemLabel leaves the
        // count alone.
        if (transform.FindChild("countLabel") != null)
        {
            _countLabel = transform.FindChild("countLabel").GetComponent<UILabel>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeItemLabel(string _name, string _desc, int _coin, int _count = 0, string spriteName = "")
    {
        // Any value of 999999 or more shows secretText in place of the number. Below that, N0 adds
        // group separators, e.g. 12345 becomes "12,345" in cultures that use commas.
        if (_coin >= 999999)
        {
            _coinLabel.text = secretText;
        }
        else
        {
            _coinLabel.text = string.Format(coinFormat,_coin);
        }

        _nameLabel.text = _name;
        _descLabel.text = _desc;
        if (_countLabel != null)
        {
            if (bCountShow)
            {
                _countLabel.text = string.Format(countFormat, _count);
            }
            else
            {
                _countLabel.text = string.Empty;
            }
        }

        // With the default empty spriteName the button sprite is left unchanged.
        if (buttonSprite != null && spriteName != string.Empty)
        {
            buttonSprite.spriteName = spriteName;
        }
        gameObject.SetActive(true);
    }
}
