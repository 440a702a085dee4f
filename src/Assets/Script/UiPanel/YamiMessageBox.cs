/*
 * Displays a name, a description and the current ticket count. Update polls DataManager about
 * every tenth of a second to keep the count label in step, and SetText fills all three labels at
 * once.
 */
using UnityEngine;

public class YamiMessageBox : MonoBehaviour {

    public UILabel _nameLabel;

    public UILabel _descLabel;

    public UILabel _countLabel;

    private float curTime;

    private int curTicketCount;

    /// <summary>
    /// Format string whose {0} slot receives the ticket count.
    /// </summary>
    public string ticketCountFormat;

    private void Start ()
    {
        curTicketCount = DataManager.Instance.GetTicketCount();
    }

    private void Update ()
    {
        curTime += Time.deltaTime;

        if(curTime > 0.1f)
        {
            curTime = 0f;

            // The label is rewritten only when the count differs from the last value seen.
            if(curTicketCount != DataManager.Instance.GetTicketCount())
            {
                curTicketCount = DataManager.Instance.GetTicketCount();
                _countLabel.text = string.Format(ticketCountFormat,curTicketCount);
            }
        }
    }

    public void SetText(string name,string desc)
    {
        _nameLabel.text = name;
        _descLabel.text = desc;
        _countLabel.text = string.Format(ticketCountFormat,DataManager.Instance.GetTicketCount());
    }
}
