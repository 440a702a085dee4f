/*
 * Shows an animated waiting label and gives up after a time limit. Every half second Update adds a
 * cycling number of dots to the base text. Once total elapsed time passes maxWaitTime, it destroys
 * this panel through the UI panel manager and opens a system timeout popup.
 */
using UnityEngine;

public class WaitPanel : MonoBehaviour {

    public UILabel _label;

    private float curTime;

    private int dotCount;

    private float curWaitTime;

    public float maxWaitTime = 15f;

    private string timeFormat = "Wait..";

    private void Start ()
    {
    }

    private void Update ()
    {
        curTime += Time.deltaTime;
        curWaitTime += Time.deltaTime;

        // curTime is reset to zero rather than reduced by 0.5, so any overshoot past the half
        // second is dropped.
        if(curTime > 0.5f)
        {
            curTime = 0f;

            string text = timeFormat;
            dotCount++;
            // The dot count runs 1, 2, 3, 4, 0 and then repeats, so between zero and four extra
            // dots follow the base text.
            if(dotCount > 4)
            {
                dotCount = 0;
            }

            for (int i = 0; i < dotCount; i++)
                text += ".";

            _label.text = string.Format(text);
        }

        if(curWaitTime > maxWaitTime)
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(gameObject);
            GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            panel.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_TIMEOUT, null);
        }
    }
}
