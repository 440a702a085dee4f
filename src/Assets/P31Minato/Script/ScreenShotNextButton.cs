/*
 * Opens the upload panel and hands it the displayed screenshot texture.
 */
using UnityEngine;

public class ScreenShotNextButton : MonoBehaviour {
	
	public SocialUploadPanel socialPanel;
	public UITexture uiTexture;
	
	void OnClick()
	{
		socialPanel.gameObject.SetActive(true);
		socialPanel.SetTexture(uiTexture.mainTexture);
	}
}
