/*
 * Checks how the UI panel manager's popups and panels open, close and hold back touches, with
 * closings timed by Host.Run. Popup creates a popup message panel through UiPanelManager and only
 * then fills it with PopupMessage, as a caller does, and runs one frame. Open counts live objects
 * of a type so that a closing shows as zero. The local Pull drags the top left ei down, and the
 * sound manager's list of played effects stays empty while a panel holds the touch.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
	// a popup of a kind that no script of the game opens yet, opened as a caller would (the panel, then its message)
	static PopupMessagePanel Popup(PopupMessagePanel.POPUP_MESSAGE kind, PopupMessagePanel.ButtonClick answer = null)
	{
		// The panel is created first and given its kind, texts and answer callback afterwards; the
		// kind decides which buttons and labels are active.
		GameObject panel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
		panel.GetComponent<PopupMessagePanel>().PopupMessage(kind, "Title", "Hello", answer);
		Host.Step();
		// The component is returned so a test can compare it with null, which Unity's equality
		// reports true once the object is destroyed.
		return panel.GetComponent<PopupMessagePanel>();
	}

	static int Open<T>() where T : Object
	{
		return Object.FindObjectsOfType(typeof(T)).Length;
	}

	[Fact]
	public void StartWithoutTicketAsksToBuyAndYesOpensTheStageSelectAgain()
	{
		StartMainScene();
		Click("HelpCloseButton");
		Click("ShopButton");
		Host.Run(0.5f);
		// The stage select sits at z -200, and the popup at -450 sits in front of it.
		Assert.Equal(-200f, Find<SelectBoatPanel>("YamiTicketPanel(Clone)").transform.localPosition.z);
		Click("YamiStartButton");
		Host.Step();
		PopupMessagePanel popup = Find<PopupMessagePanel>("PopupMessagePanel(Clone)");
		Assert.Equal("Yami ticket", popup._titleLabel.text);
		Assert.Equal("No yami tickets. Go to the shop?", popup._messageLabel.text);
		Assert.Equal(new Vector3(0, 30, -450), popup.transform.localPosition);
		Assert.True(popup.yesButton.activeSelf && popup.noButton.activeSelf && popup._messageLabel.gameObject.activeSelf);
		Assert.False(popup.okButton.activeSelf || popup._autoMessageLabel.gameObject.activeSelf);
		Click("NoButton");
		Host.Step();
		// No closes only the popup and leaves the one stage select open.
		Assert.Equal(0, Open<PopupMessagePanel>());
		Assert.Equal(1, Open<SelectBoatPanel>());
		Click("YamiStartButton");
		Host.Step();
		Click("YesButton");
		Host.Step();
		Assert.Equal(0, Open<PopupMessagePanel>());
		// Yes opens a second stage select over the first, and no round starts.
		Assert.Equal(2, Open<SelectBoatPanel>());
		Assert.False(GameManager.Instance.IsDryStart());
	}

	[Fact]
	public void AutoPopupClosesAfterItsTimeTouchPopupOnTouchOkPopupOnlyByItsButton()
	{
		StartMainScene();
		Click("HelpCloseButton");
		List<bool> answers = new List<bool>();
		PopupMessagePanel auto = Popup(PopupMessagePanel.POPUP_MESSAGE.NONE);
		Assert.True(auto._autoMessageLabel.gameObject.activeSelf);
		Assert.False(auto.okButton.activeSelf || auto.yesButton.activeSelf || auto._messageLabel.gameObject.activeSelf);
		// At 3.3 s the auto popup is still open; by 3.6 s it has closed.
		Host.Run(3.3f);
		Assert.True(auto != null);
		Host.Run(0.3f);
		Assert.True(auto == null);

		PopupMessagePanel touch = Popup(PopupMessagePanel.POPUP_MESSAGE.NONE_CLICK);
		Host.Run(4f);
		Assert.True(touch != null);
		// A click on the panel itself counts as a touch anywhere on it.
		UICamera.Click(touch.gameObject);
		Host.Step();
		Assert.True(touch == null);

		PopupMessagePanel ok = Popup(PopupMessagePanel.POPUP_MESSAGE.OK, answers.Add);
		Assert.Equal("Hello", ok._messageLabel.text);
		Assert.False(ok.yesButton.activeSelf || ok.noButton.activeSelf);
		UICamera.Click(ok.gameObject);
		// A touch on the OK popup's body is ignored even 4 s later; only okButton closes it,
		// calling the answer with true.
		Host.Run(4f);
		Assert.True(ok != null);
		UICamera.Click(ok.okButton);
		Host.Step();
		Assert.True(ok == null);
		Assert.Equal(new[] { true }, answers);

		// an auto popup shown again as an OK popup waits for its button
		PopupMessagePanel reused = Popup(PopupMessagePanel.POPUP_MESSAGE.NONE);
		// Calling PopupMessage again on the same panel makes it an OK popup, and the timed closing
		// it began with no longer happens.
		reused.PopupMessage(PopupMessagePanel.POPUP_MESSAGE.OK, "Title", "Hello");
		Host.Run(4f);
		Assert.True(reused != null);
	}

	[Fact]
	public void WaitPanelCountsDotsThenTimesOutIntoTheSystemMessage()
	{
		StartMainScene();
		Click("HelpCloseButton");
		UiPanelManager panels = GameManager.Instance.GetUiPanelManager();
		panels.PopupPanel(UiPanelManager.UI_PANEL.WAIT);
		Host.Run(1.1f);
		WaitPanel waiting = Find<WaitPanel>("WaitPanel(Clone)");
		Assert.Equal(-400f, waiting.transform.localPosition.z);
		Assert.Equal("Wait....", waiting._label.text);
		// Closing the wait panel before its timeout leaves neither it nor a timeout message, even
		// 16 s later.
		panels.CloseWaitPanel();
		Host.Run(16f);
		Assert.Equal(0, Open<WaitPanel>() + Open<PopupMessagePanel>());
		Assert.False(panels.IsPopupPanel());

		panels.PopupPanel(UiPanelManager.UI_PANEL.WAIT);
		// The timeout falls between 14.9 s and 15.1 s, when the wait panel gives way to a notice
		// popup.
		Host.Run(14.9f);
		Assert.Equal(0, Open<PopupMessagePanel>());
		Host.Run(0.2f);
		Assert.Equal(0, Open<WaitPanel>());
		PopupMessagePanel popup = Find<PopupMessagePanel>("PopupMessagePanel(Clone)");
		Assert.Equal("Notice", popup._titleLabel.text);
		Assert.Equal("No answer: timed out.", popup._messageLabel.text);
		Click("OkButton");
		Host.Step();
		Assert.Equal(0, Open<PopupMessagePanel>());
		Assert.False(panels.IsPopupPanel());
	}

	// the round's start panel shows the stage's items until it is closed; the shop panel and a popup hold the ei too
	[Fact]
	public void EiIgnoreTouchesWhileAPanelIsOpen()
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		DataManager.Instance.AddItemCount(CookItem.COOKITEM.HIPPATAKU, 2);
		Click("ShopButton");
		Host.Run(0.5f);
		Click("YamiStartButton");
		Host.Run(0.5f);
		Assert.Equal(new Vector3(0, 50, -100), Find<StartDryPanel>("StartDryPanel(Clone)").transform.localPosition);
		Assert.Equal("HIPPATAKU", Find<UITexture>("Equip_3/ItemTexture").mainTexture.name);
		Assert.Equal("2", Find<UILabel>("Equip_3/CountLabel").text);
		Assert.Equal("0", Find<UILabel>("Equip_6/CountLabel").text);
		// Each clip the effect source plays is recorded here, so an empty list means the pull made
		// no sound.
		List<AudioClip> effects = GameManager.Instance.GetSoundManager().effectSource.played;
		// The start panel is still open, so this pull is ignored.
		Pull();
		Assert.Empty(effects);
		Click("StartDryCloseButton");
		Click("ShopButton");
		Pull();
		Assert.Empty(effects);
		Click("ShopCloseButton");
		// An OK popup holds the ei too, until its button closes it.
		Popup(PopupMessagePanel.POPUP_MESSAGE.OK);
		Pull();
		Assert.Empty(effects);
		Click("OkButton");
		Host.Step();
		Pull();
		// With every panel closed, the pull plays an effect.
		Assert.NotEmpty(effects);
	}

	/// <summary>
	/// Drags from the top left ei's place 128 pixels down, the motion of GameTest.Pull with a
	/// shorter drag and a shorter wait after release.
	/// </summary>
	static void Pull()
	{
		Host.Press(220, 828);
		Host.Step();
		Host.Move(220, 700);
		Host.Run(0.5f);
		Host.Release();
		Host.Run(1f);
	}
}
