/*
 * When clicked, closes the linked ticket animation panel through the UI panel manager, unless that
 * panel reports it is still playing.
 */
using UnityEngine;

public class YamiAnimationCloseButton : MonoBehaviour {

    public YamiTicketAnimationPanel parentPanel;

    private void OnClick()
    {
        if(parentPanel.IsPlaying() == true)
        {
            return;
        }

        GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel.gameObject);
    }
}
