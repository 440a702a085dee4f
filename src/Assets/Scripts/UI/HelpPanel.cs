/*
 * Opens the help popup at page 0 alongside the concept panel, and unloads unused assets whenever
 * it is enabled.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour {

    public GameObject helpPopup;
    public GameObject conceptPanel;
	// Use this for initialization
	void Start () {
	
	}

    public void FirstShowPanel()
    {
        helpPopup.GetComponent<HelpPopupPanel>().ShowHelpPanel(0);
        conceptPanel.SetActive(true);
    }

    public void OnEnable()
    {
        Resources.UnloadUnusedAssets();
    }
}
