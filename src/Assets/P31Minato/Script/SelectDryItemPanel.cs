/*
 * Registers itself with GameManager and otherwise relies on SelectPanelBase behavior.
 */
using UnityEngine;

public class SelectDryItemPanel : SelectPanelBase {
	
	// use parent	
	protected override void OnAwake()
	{
		GameManager.Instance.SetSelectDryItemPanel(this);
		base.OnAwake();
	}
}
