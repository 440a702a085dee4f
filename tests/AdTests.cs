/*
 * Drives the title and main scenes by clicks and timed frames, then checks the ad plugin calls the
 * game makes by the text lines they leave in Host.log, counted by prefix. The SDK's wall messages
 * are fed back by SendMessage to see the banner hide and show. Popup ad loads are counted around
 * the blinking button and the level-up panel, and the last icon call is read once the result panel
 * shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
	/// <summary>
	/// Each logged plugin call begins with this prefix, so a test appends a method name and its
	/// arguments to match one call.
	/// </summary>
	const string Fluct = "AndroidJavaClass jp.fluct.unity.FluctPlugin.";
	const string GameFeat = "AndroidJavaClass jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.";

	// the Fluct icon's last call, null if none
	static string FluctIcon()
	{
		// Both showIcon and hideIcon lines match, so the result is whichever of them came last.
		return Host.log.FindLast(l => l.StartsWith(Fluct) && l.Contains("Icon"));
	}

	static int Count(string line)
	{
		// Lines are matched by prefix, so passing only a method name, as the blinking test does,
		// counts its calls with any arguments.
		return Host.log.FindAll(l => l.StartsWith(line)).Count;
	}

	[Fact]
	public void MoreAppsGameFeatWallAndFluctBannerReachTheDevice()
	{
		Application.LoadLevel("titleScene");
		Host.Run(0.2f);
		Click("TitleSkipButton");
		Host.Run(0.5f);
		Assert.Contains("GameSelectionUnityPlugin.showGameSelection MoreAppsButton", Host.log);
		Click("MoreAppsButton");
		Assert.Equal(1, Count("AndroidJavaClass com.amoad.amoadsdk.unity.WallPlugin.showWall(currentActivity)"));

		Click("IngameSceneButton");
		Host.Run(0.5f);
		Assert.Equal(2, Count(GameFeat + "activateGF(currentActivity, True, True, True)"));
		Assert.Equal(1, Count(GameFeat + "loadPopupAd(currentActivity, Main Camera)"));
		Click("OsusumeButton");
		Assert.Equal(1, Count("AndroidJavaObject jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(currentActivity)"));
		// the SDK's messages when its wall opens and closes
		GameObject.Find("OsusumeButton").SendMessage("didShowGameFeat", "show");
		Assert.Equal(1, Count(Fluct + "hideBanner(currentActivity)"));
		GameObject.Find("OsusumeButton").SendMessage("didCloseGameFeat", "close");
		Assert.Equal(1, Count(Fluct + "showBanner(currentActivity)"));
	}

	[Fact]
	public void OsusumeButtonBlinksAndNewArrowLoadsAnotherPopupAdAfterSevenSeconds()
	{
		StartMainScene();
		UISprite sprite = Find<UISprite>("Sprite");
		Host.Run(2.2f);
		Assert.Contains(sprite.spriteName, new[] { "osusume_new", "osusume_free" });
		Host.Run(2.5f);
		Assert.Equal("osusume", sprite.spriteName);
		Assert.True(GameObject.Find("NewArrowMark"));
		Host.Run(2.5f);
		Assert.False(GameObject.Find("NewArrowMark"));
		// One popup ad load comes when the scene starts and a second once the arrow has gone,
		// about seven seconds in.
		Assert.Equal(2, Count(GameFeat + "loadPopupAd"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ResultPanelShowsTheFluctIconUnlessTheLevelUpPopupAdCame(bool levelUp)
	{
		StartMainScene();
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		// 49 exp plus what the pulled ei give passes level 1's 50, so the level-up panel comes
		// with the first pull.
		if (levelUp) DataManager.Instance.AddUserExp(49);
		Host.Run(0.2f);
		StartRoundByClicks();
		Dry();
		Pull(Places[0]);
		if (levelUp)
		{
			Host.Run(2f);
			// The count is taken just before the close, so the check isolates the one ad load that
			// LevelUpCloseButton brings.
			int ads = Count(GameFeat + "loadPopupAd(currentActivity, Main Camera)");
			Click("LevelUpCloseButton");
			Assert.Equal(ads + 1, Count(GameFeat + "loadPopupAd(currentActivity, Main Camera)"));
		}
		foreach (Vector2 p in Places.Skip(1)) Pull(p);
		Host.Run(5f);
		Assert.True(GameObject.Find("ResultPanel(Clone)"));
		// With a level-up the icon is neither shown nor hidden, so FluctIcon finds no line and
		// gives null.
		Assert.Equal(levelUp ? null : Fluct + "showIcon(currentActivity)", FluctIcon());
		Click("BackButton");
		Host.Step();
		Assert.Equal(levelUp ? null : Fluct + "hideIcon(currentActivity)", FluctIcon());
	}
}
