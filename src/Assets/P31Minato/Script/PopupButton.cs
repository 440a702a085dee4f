/*
 * Forwards a click to the parent panel, flagged as OK or not.
 */
using UnityEngine;

public class PopupButton : MonoBehaviour {
	
	public PopupMessagePanel parentPanel;
	public bool bOkbutton = true;	// okbutton or no

	void OnClick()
	{
		parentPanel.OnButtonClick(bOkbutton);		
	}
}
