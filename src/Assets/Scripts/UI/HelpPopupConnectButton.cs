using UnityEngine;

public class HelpPopupConnectButton : MonoBehaviour {

    public HelpPopupPanel popupPanel;
    public int pageIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // The page is chosen before the popup is activated.
        popupPanel.ShowHelpPanel(pageIndex);
        popupPanel.gameObject.SetActive(true);
    }
}
