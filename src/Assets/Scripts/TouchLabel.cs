using UnityEngine;

public class TouchLabel : MonoBehaviour {

    UITexture uiTexture;

    bool bShow = true;
    float curTime;

    public GameObject minatoPanel;

    public GameObject moreAppsButton;

	// Use this for initialization
	void Start () {
        uiTexture = this.GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!moreAppsButton.activeSelf)
        {
            moreAppsButton.SetActive(true);
        }
	}

}
