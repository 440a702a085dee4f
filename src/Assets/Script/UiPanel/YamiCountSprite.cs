/*
 * Each time the object is enabled, it picks one sprite name when the ticket count is above zero
 * and another otherwise.
 */
using UnityEngine;

public class YamiCountSprite : MonoBehaviour {

    private void Start ()
    {
    }

    private void Update ()
    {
    }

    private void OnEnable()
    {
        // 裏ドラのチケットが０なら暗いイメージ
        if(DataManager.Instance.GetTicketCount() > 0)
        {
            GetComponent<UISprite>().spriteName = "ui_yami_ticket_count_green";
        }
        else
        {
            GetComponent<UISprite>().spriteName = "ui_yami_ticket_count_black";
        }
    }
}
