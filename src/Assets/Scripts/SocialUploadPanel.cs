/*
 * Holds the texture shown on the upload panel and listens to Twitter events from Awake. A failed
 * request shows the failure popup, closes the wait panel and destroys the parent panel. The first
 * finished request with a non-null result instead records a social share, checks missions and
 * shows the success popup before the same cleanup. Login and tweet-sheet events are only logged.
 */
using UnityEngine;

public class SocialUploadPanel : MonoBehaviour {

    public UITexture uiTexture;
    public GameObject parentPanel;

    /// <summary>
    /// Replaces the image shown in the panel's texture widget.
    /// </summary>
    public void SetTexture(Texture _texture)
    {
        uiTexture.mainTexture = _texture;
    }

    void Awake()
    {
        TwitterManager.loginSucceededEvent += loginSucceeded;
        TwitterManager.loginFailedEvent += loginFailed;
        TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
        TwitterManager.requestDidFailEvent += requestDidFailEvent;
        TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
    }

    /// <summary>
    /// Set after the first successful result so later finish events for this panel are ignored.
    /// </summary>
    private bool btweetUpload;

    void loginSucceeded(string username)
    {
        Debug.Log("Successfully logged in to Twitter: " + username);
    }

    void loginFailed(string error)
    {
        Debug.Log("Twitter login failed: " + error);
    }


    void requestDidFailEvent(string error)
    {
        Debug.Log("requestDidFailEvent: " + error);

        GameObject newPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
        newPanel.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL, null);

        GameManager.Instance.GetUiPanelManager().CloseWaitPanel();
        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
    }

    void requestDidFinishEvent(object result)
    {
        // Null results are ignored and do not close the panel.
        if (result != null)
        {
            if (btweetUpload == true)
                return;

            Debug.Log("requestDidFinishEvent");
            Prime31.Utils.logObject(result);

            StatisticsManager.Instance.AddSocialCount();
            MissionManager.Instance.CheckMissionComplete();

            GameObject newPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            newPanel.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS,null);

            GameManager.Instance.GetUiPanelManager().CloseWaitPanel();

            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);

            btweetUpload = true;
        }

        
    }

    void tweetSheetCompletedEvent(bool didSucceed)
    {
        Debug.Log("tweetSheetCompletedEvent didSucceed: " + didSucceed);
    }
    
}
