/*
 * Shows a captured texture. Enabling it hides the upload panel, and disabling it restores the
 * ingame UI.
 */
using UnityEngine;

public class ScreenShotPanel : MonoBehaviour
{
	public UITexture uiTexture;
	public GameObject uploadPanel;
	
    public void SetContent (Texture _texture )
	{
		uiTexture.mainTexture = _texture;
	}
	
	void OnEnable()
	{
		uploadPanel.SetActive(false);
	}
	
	void OnDisable()
	{
		GameManager.Instance.ShowIngameUI();
	}
}
