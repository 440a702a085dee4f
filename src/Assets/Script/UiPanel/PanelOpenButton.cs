/*
 * A click opens panelType through UiPanelManager, unless uraHelper is set, in which case uraHelper
 * changes the panel instead.
 */
using UnityEngine;

// パネルを開くボタン：ShopButtonがYAMI_SHOPを開くように、開くパネルを持つ（裏モードのボタンは裏面を開く）
public class PanelOpenButton : MonoBehaviour
{
	public UiPanelManager.UI_PANEL panelType;
	public UraModeChangeHelper uraHelper;

	void OnClick()
	{
		if (uraHelper != null)
			uraHelper.ChangePanel();
		else
			GameManager.Instance.GetUiPanelManager().PopupPanel(panelType);
	}
}
