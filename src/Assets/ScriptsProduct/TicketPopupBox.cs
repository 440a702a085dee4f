/*
 * Keeps a UIPopupList and a label in step with the ticket count stored in DataManager. Update
 * polls that count every 0.05 seconds and rebuilds the list only when it changes; OnEnable
 * rebuilds it unconditionally. Entries are numbered from 1 up to the count, capped at 12, and each
 * one is formatted with countFormat.
 */
using UnityEngine;

public class TicketPopupBox : MonoBehaviour {

    UIPopupList _popupList;
    public UILabel ticketCountLabel;

    float curTime;

    int curTicketCount;

    public string countFormat = "{0} count";

	// Use this for initialization
	void Start () {

        curTicketCount = DataManager.Instance.GetTicketCount();
	}

    void Update()
    {
        // Accumulates frame time so the comparison below runs about twenty times a second rather
        // than every frame.
        curTime += Time.deltaTime;

        if (curTime > 0.05f)
        {
            curTime = 0;

            if (DataManager.Instance.GetTicketCount() != curTicketCount)
            {
                curTicketCount = DataManager.Instance.GetTicketCount();
                SetTicketCount();
            }
        }
    }

    void OnEnable()
    {
        curTicketCount = DataManager.Instance.GetTicketCount();
        SetTicketCount();
    }

    public void SetTicketCount()
    {
        // Looked up on every call because OnEnable runs before Start.
        _popupList = this.GetComponent<UIPopupList>();


        _popupList.items.Clear();
        
        ticketCountLabel.text = string.Format(countFormat, DataManager.Instance.GetTicketCount());
        
        // With no tickets the list holds a single "0" entry, which is also shown and selected.
        if (DataManager.Instance.GetTicketCount() == 0)
        {
            _popupList.items.Add(string.Format(countFormat, 0));
            _popupList.textLabel.text = string.Format(countFormat, 0);
            _popupList.selection = string.Format(countFormat, 0);
            return;
        }

        int maxCount = DataManager.Instance.GetTicketCount();

        // Caps the list, e.g. 20 tickets gives entries "1 count" to "12 count" with the default
        // format.
        if (maxCount > 12)
        {
            maxCount = 12;
        }

        Debug.Log("ok");
        _popupList.selection = string.Format(countFormat, 1);
        for (int i = 0; i < maxCount; i++)
        {
            _popupList.items.Add(string.Format(countFormat, i + 1));
        }
    }
}
