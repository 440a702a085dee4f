/*
 * Holds references to seven UI panels and registers itself with GameManager in Awake, so other
 * code can ask whether any of these panels is open or close them all at once.
 */
using UnityEngine;

public class UIPanelChecker : MonoBehaviour {
    public GameObject collectPanel;
    public GameObject itemPanel;
    public GameObject GetEiPanel;
    public GameObject cookPanel;
    public GameObject missionPanel;
    public GameObject popupPanel;
    public GameObject ticketPanel;


	// Use this for initialization
	void Awake() {
        // Done in Awake so the registration exists before any Start method looks it up.
        GameManager.Instance.SetUIPanelChecker(this);
	}
    void Start()
    {
        
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// True if at least one of the seven panels is active itself; a parent's state is not checked.
    /// </summary>
    public bool IsPopupPanel()
    {
        if (collectPanel.activeSelf ||
            itemPanel.activeSelf ||
            GetEiPanel.activeSelf ||
            cookPanel.activeSelf ||
            missionPanel.activeSelf ||
            ticketPanel.activeSelf ||
            popupPanel.activeSelf)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Deactivates all seven panels, whether or not they were open.
    /// </summary>
    public void AllPanelClear()
    {
        
        collectPanel.SetActive(false);
        itemPanel.SetActive(false);
        GetEiPanel.SetActive(false);
        cookPanel.SetActive(false);
        missionPanel.SetActive(false);
        ticketPanel.SetActive(false);
        popupPanel.SetActive(false);

    }
}
