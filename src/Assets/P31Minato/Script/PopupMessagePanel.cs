/*
 * Shows one modal message panel in several modes and reports button presses through a stored
 * callback. Awake registers the instance with GameManager. Each popup method hides the buttons,
 * fills in the title and message, resets the timer and position, stores callbackFunc and activates
 * the object. NONE mode closes through the UiPanelManager after targetTime seconds in Update,
 * NONE_CLICK closes on a tap, and the button modes rely on OnButtonClick to forward the choice.
 * The coin and ticket helpers reuse YES_NO with handlers that open the matching shop panel.
 */
using UnityEngine;

public class PopupMessagePanel : MonoBehaviour {

	public enum POPUP_MESSAGE
	{
		NONE = 0,		// 설정된 메시지를 잠시 노출하고 닫는다
		OK = 1,
		YES_NO = 2,
		NONE_CLICK,		// 화면을 터치하면 닫힌다
	}
	
	public enum SYSTEM_POPUP
	{
		SYSTEM_BUYFAIL = 0,		// some kind of preset
		SYSTEM_BUYSUCCESS,
		SYSTEM_BUYCANCLE,
		SYSTEM_TIMEOUT,
		SYSTEM_UPLOAD_SUCCESS,
		SYSTEM_UPLOAD_FAIL,
	}
	
	/// <summary>
	/// Receives the bool passed to OnButtonClick, and the connect handlers treat true as yes.
	/// </summary>
	public delegate void ButtonClick(bool bYes);
	
	public string buyFailMessage;		// system setting message
	public string buySuccessMessage;
	public string buyCancleMessage;
	public string timeoutMessage;
	public string systemTitle;
	
    public string uploadSuccessMessage;
    public string uploadFailMessage;
	public string kagiMessage;
	public string kcalMessage;
	public string buyTitle;
	/// <summary>
	/// Replaced on every popup call and set to null by the kagi and kcal popups, so their button
	/// press does nothing here.
	/// </summary>
	public  ButtonClick	callbackFunc;
	
	public UILabel _messageLabel;
	public UILabel _autoMessageLabel;
	public UILabel _titleLabel;
	
	private float curTime = 0.0f;
	private bool bAutoClose = false;
	
	private POPUP_MESSAGE popupType;
	
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	
	/// <summary>
	/// Only read while bAutoClose is set, and NONE mode sets it to 3.5 before that.
	/// </summary>
	private float targetTime = 3.0f;
	
	public PopupMessageText coinBuyText;
	public PopupMessageText ticketBuyText;
	// Use this for initialization
	void Awake () 
	{
		GameManager.Instance.SetPopupMessagePanel(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only NONE mode sets bAutoClose, so the other modes never time out here.
		if( bAutoClose == false ) return;
		curTime += Time.deltaTime;
		if( curTime > targetTime )
		{
			// Closing is handed to the UiPanelManager, and curTime is reset only when a popup is
			// shown again.
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(gameObject);
		}
	}
	
	// set my panel message
	public void PopupMessage(POPUP_MESSAGE type, string title, string message, ButtonClick _func = null)
	{
		// Everything is hidden first so that only the buttons and label the chosen mode turns on
		// stay visible.
		okButton.SetActive(false);
		yesButton.SetActive(false);
		noButton.SetActive(false);
		
		popupType = type;
		_autoMessageLabel.gameObject.SetActive(false);
		_messageLabel.gameObject.SetActive(false);
		// Both labels get the text: the NONE modes show the auto label and the button modes show
		// the regular one.
		_messageLabel.text = message;
		_autoMessageLabel.text = message;
		_titleLabel.text = title;
		curTime = 0.0f;
		bAutoClose = false;
		// Every popup method resets the panel to this same local position.
		transform.localPosition = new Vector3(0.0f, 30.0f, -450);
		switch( type )
		{
		case POPUP_MESSAGE.NONE:
			bAutoClose = true;
			targetTime = 3.5f;
			_autoMessageLabel.gameObject.SetActive(true);
			break;
		case POPUP_MESSAGE.OK:
			okButton.SetActive(true);
			_messageLabel.gameObject.SetActive(true);
			break;
		case POPUP_MESSAGE.YES_NO:
			yesButton.SetActive(true);
			noButton.SetActive(true);
			_messageLabel.gameObject.SetActive(true);
			break;
		case POPUP_MESSAGE.NONE_CLICK:
			_autoMessageLabel.gameObject.SetActive(true);
			break;
		}
		callbackFunc = _func;
		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Preset system popup: the message comes from the inspector string matching the type, the
	/// title is systemTitle, and only the OK button is shown.
	/// </summary>
	public void PopupMessage(SYSTEM_POPUP type, ButtonClick _func = null)
	{
		yesButton.SetActive(false);
		noButton.SetActive(false);
		_autoMessageLabel.gameObject.SetActive(false);
		_messageLabel.gameObject.SetActive(true);
		switch( type )
		{
		case SYSTEM_POPUP.SYSTEM_BUYFAIL:
			_messageLabel.text = buyFailMessage;					
			break;
		case SYSTEM_POPUP.SYSTEM_BUYCANCLE:
			_messageLabel.text = buyCancleMessage;					
			break;
		case SYSTEM_POPUP.SYSTEM_BUYSUCCESS:
			_messageLabel.text = buySuccessMessage;					
			break;
		case SYSTEM_POPUP.SYSTEM_TIMEOUT:
			_messageLabel.text = timeoutMessage;					
			break;
		case SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS:
			_messageLabel.text = uploadSuccessMessage;					
			break;
		case SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL:
			_messageLabel.text = uploadFailMessage;					
			break;
		}
		_titleLabel.text = systemTitle;
		curTime = 0.0f;
		bAutoClose = false;
		transform.localPosition = new Vector3(0.0f, 30.0f, -450);
		okButton.SetActive(true);
		callbackFunc = _func;
		gameObject.SetActive(true);
	}
	
	public void PopupMessageKagiCount(int count)
	{
		yesButton.SetActive(false);
		noButton.SetActive(false);
		_autoMessageLabel.gameObject.SetActive(false);
		_messageLabel.gameObject.SetActive(true);
		// kagiMessage is a format string whose {0} receives count, e.g. "{0} left" with 3 becomes
		// "3 left".
		_messageLabel.text = string.Format(kagiMessage, count);
		_titleLabel.text = buyTitle;
		
		curTime = 0.0f;
		bAutoClose = false;
		transform.localPosition = new Vector3(0.0f, 30.0f, -450);
		okButton.SetActive(true);
		callbackFunc = null;
		gameObject.SetActive(true);
	}
	
	public void PopupMessagekCal(int kcal)
	{
		yesButton.SetActive(false);
		noButton.SetActive(false);
		_autoMessageLabel.gameObject.SetActive(false);
		_messageLabel.gameObject.SetActive(true);
		// Same layout as the kagi popup, with kcal inserted at {0} of kcalMessage.
		_messageLabel.text = string.Format(kcalMessage, kcal);
		_titleLabel.text = buyTitle;
		
		curTime = 0.0f;
		bAutoClose = false;
		transform.localPosition = new Vector3(0.0f, 30.0f, -450);
		okButton.SetActive(true);
		callbackFunc = null;
		gameObject.SetActive(true);
	}
	
	public void PopupMessageForConnectBuyCoin()
	{
		// Shows yes/no buttons. On yes, OnCoinConnect opens the coin panel, and it hides this
		// panel on either answer.
		PopupMessage(PopupMessagePanel.POPUP_MESSAGE.YES_NO, coinBuyText.title , coinBuyText.desc, OnCoinConnect );
	}
	
	public void PopupMessageForConnectBuyTicket()
	{
		PopupMessage(PopupMessagePanel.POPUP_MESSAGE.YES_NO, ticketBuyText.title , ticketBuyText.desc, OnTicketConnect );
	}
	
	void OnTicketConnect(bool bYes)
	{
		if( bYes )
		{
			GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_SHOP);
		}
		
		// Hides the panel directly instead of going through the UiPanelManager.
		gameObject.SetActive(false);
	}
	public void OnCoinConnect(bool bYes)
	{
		if( bYes )
		{
			GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.COIN);
		}
		
		gameObject.SetActive(false);
	}
	
	public void OnButtonClick(bool bYes)
	{
		// A press with no callback is ignored, and nothing here closes the panel unless the
		// callback does.
		if( callbackFunc == null ) return;
		
		callbackFunc(bYes);
	}
	
	void OnClick()
	{
		// Only NONE_CLICK closes on a tap; clicks on the panel itself do nothing in the other
		// modes.
		if( popupType == POPUP_MESSAGE.NONE_CLICK )
		{
			GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(gameObject);
		}
	}
}
