/*
 * Acts as one of two linked tabs: clicking checks this box, unchecks the other one, and rebuilds
 * the mission list with this tab's filter.
 */
using UnityEngine;

public class MissionCheckboxButton : MonoBehaviour {
    public UICheckbox targetButton;
    private UICheckbox myButton;
    public MissionPanel parentPanel;
    public MissionPanel.FILTER_TYPE type;
    void OnClick()
    {
        myButton.isChecked = true;
        targetButton.isChecked = false;
        parentPanel.SetMissionList(type);
    }

    void OnEnable()
    {
        myButton = GetComponent<UICheckbox>();
        // Every time the tab is enabled, only the not-complete tab starts checked. myButton is
        // cached here and OnClick relies on that.
        if (type == MissionPanel.FILTER_TYPE.NONE_COMPLETE)
        {
            myButton.isChecked = true;
        }
        else
        {
            myButton.isChecked = false;
        }
    }
}
