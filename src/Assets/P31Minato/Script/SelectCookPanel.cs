/*
 * Cook item selection list that updates the description box and switches the button between a
 * "using" sprite and a labeled default sprite.
 */
using UnityEngine;

public class SelectCookPanel : SelectPanelBase {
	
	public GameObject buttonObject;
	
	protected override void OnAwake()
	{
		base.OnAwake();
	}
	
	protected override void OnChangeItem(BaseItem item)
	{
		CookItem cookItem = (CookItem)item;
		Debug.Log(cookItem.cookIndex);
		
		descBox.ChangeItemLabel( cookItem.name, cookItem.desc, cookItem.coinCost, cookItem.itemCount, string.Empty );
		// When IsRemainItem is true for the cook index, the button label is hidden and the
		// btn_using sprite is shown.
		if( DataManager.Instance.IsRemainItem(cookItem.cookIndex) == true ) 
		{
			buttonObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_using";
			buttonObject.transform.FindChild("Label").gameObject.SetActive(false);
			
		}
		else
		{
			buttonObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "00.btn copy";
			buttonObject.transform.FindChild("Label").gameObject.SetActive(true);
		}
	}
}
