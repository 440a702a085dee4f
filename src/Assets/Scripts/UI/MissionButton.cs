/*
 * Hands its new-mission icon to the mission manager and hides that icon when clicked.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {

    public GameObject newIcon;
	// Use this for initialization
	void Start () {
        MissionManager.Instance.SetMissionNewIcon(newIcon);
	}

    void OnClick()
    {
        newIcon.SetActive(false);
    }
}
