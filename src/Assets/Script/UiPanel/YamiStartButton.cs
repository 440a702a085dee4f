/*
 * On click, starts a fishing run that spends tickets. With no tickets it opens a buy-ticket
 * message popup. Otherwise, if the selected count is covered by the held tickets, it sets the
 * stage, closes the parent panel, records statistics and starts fishing.
 */
using UnityEngine;

public class YamiStartButton : MonoBehaviour {

    public UIPopupList _popupList;

    public UICenterOnChild uiCenter;

    public GameObject parentPanel;

    //ドライスタートパネル
    public GameObject startDrypanel;
    private void Start ()
    {
    }

    private void Update ()
    {
    }

    private void OnClick()
    {
        if(DataManager.Instance.GetTicketCount() == 0)
        {
            GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            panel.GetComponent<PopupMessagePanel>().PopupMessageForConnectBuyTicket();
            return;
        }

        Debug.Log("click");

        // The first two characters of the selection must parse as an int; for example, "05…" gives
        // 5. A count above the held tickets does nothing.
        int count = int.Parse(_popupList.selection.Substring(0, 2));

        if (count <= DataManager.Instance.GetTicketCount() )
        {
            GameManager.Instance.SetStage(uiCenter.centeredObject.GetComponent<BoatItem>().boatIndex,count);
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
            // 統計データに記録
            StatisticsManager.Instance.AddUraFishingCount(count);

            GameManager.Instance.StartFishing();
        }
    }
}
