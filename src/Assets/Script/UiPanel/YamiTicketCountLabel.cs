/*
 * Every frame, rewrites the UILabel on the same game object with DataManager's current ticket
 * count, formatted through countFormat.
 */
using UnityEngine;

public class YamiTicketCountLabel : MonoBehaviour {

    private UILabel _label;

    public string countFormat = "{0} count";

    private void Start ()
    {
        _label = GetComponent<UILabel>();
    }

    private void Update ()
    {
        PrintLabel();
    }

    /// <summary>
    /// With the default format, five tickets display as "5 count".
    /// </summary>
    private void PrintLabel()
    {
        _label.text = string.Format(countFormat,DataManager.Instance.GetTicketCount());
    }
}
