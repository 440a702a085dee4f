/*
 * A click asks the UiPanelManager to notify and destroy parentPanel, and ForceDestroyPanel does
 * the same when called from code.
 */
using UnityEngine;

// UiPanelManagerで開いたパネルを閉じて破棄する
public class CloseDestroyButton : MonoBehaviour
{
	public GameObject parentPanel;

	void OnClick()
	{
		ForceDestroyPanel();
	}

	public void ForceDestroyPanel()
	{
		GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
	}
}
