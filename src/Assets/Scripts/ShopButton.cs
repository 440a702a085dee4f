/*
 * Registers itself with the game manager on wake so the icon can later be swapped between the
 * ticket and shop sprites. A click opens the local shop panel during a dry start and otherwise
 * asks the panel manager for the shop popup.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

    public string ticketSpriteName;
    public string shopSpriteName;
    public UISprite iconSprite;
    public GameObject ticketPanel;
    public GameObject shopPanel;

    void Awake()
    {
        GameManager.Instance.SetShopButton(this);
    }

	void Update () {
	
	}

    void OnClick()
    {
        if (GameManager.Instance.IsDryStart())
        {
            shopPanel.SetActive(true);
        }
        else
        {
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_SHOP);
        }
    }

    public void ChangeIcon(bool bTicket)
    {
        Debug.Log("icon change");
        if (bTicket)
        {
            iconSprite.spriteName = ticketSpriteName;
        }
        else
        {
            iconSprite.spriteName = shopSpriteName;
        }
    }

}
