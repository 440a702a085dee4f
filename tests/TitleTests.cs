using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	// the game launched: the first scene, its first frame; the web clock asked at a closed local port (no clock)
	static void Launch(string clockHost = "127.0.0.1:9")
	{
		// The redirect must be set before the first scene starts, because that scene asks the web
		// clock.
		WWW.redirectHost = clockHost;
		Scenes.FirstScene();
		Host.Step();
	}

	[Fact]
	public void LogoFadesIntoTheTitleWhichOpensTheMainScene()
	{
		Launch();
		Assert.Equal("titleScene", Application.loadedLevelName);
		// The logo stays fully opaque for its first second.
		Host.Run(1f);
		Assert.Equal(1f, Find<UITexture>("LogoTexture").alpha);
		Assert.Null(GameObject.Find("MinatoPanel"));
		// At 2.5 s the logo is fading, so its alpha sits strictly between opaque and gone.
		Host.Run(1.5f);
		Assert.InRange(Find<UITexture>("LogoTexture").alpha, 0.1f, 0.9f);
		// By 4 s (1 + 1.5 + 1.5) the logo is gone and the title panel has replaced it.
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("LogoTexture"));
		Assert.NotNull(GameObject.Find("MinatoPanel"));
		Assert.NotNull(GameObject.Find("MoreAppsButton"));
		// Without a clock answer, the title must not load the popup ad.
		Assert.DoesNotContain(Host.log, l => l.Contains("loadPopupAd"));

		Click("IngameSceneButton");
		// The scene change only shows after the next frame.
		Host.Step();
		Assert.Equal("mainScene_new", Application.loadedLevelName);
		Assert.Null(GameObject.Find("MinatoPanel"));
		Assert.NotNull(GameObject.Find("MainPanel"));
		Assert.NotNull(GameObject.Find("StartPanel"));
		Assert.Null(GameObject.Find("InGamePanel"));
	}

	[Fact]
	public void SkipButtonEndsTheLogoAtOnce()
	{
		Launch();
		Host.Run(0.5f);
		Click("TitleSkipButton");
		Host.Run(0.1f);
		Assert.Null(GameObject.Find("LogoTexture"));
		Assert.NotNull(GameObject.Find("MinatoPanel"));
	}

	// a web clock that answers with the time in its Date header: the day's first title loads the popup ad
	[Fact]
	public void DailyTitleLoadsThePopupAd()
	{
		Launch(TimeServerHost);
		// The answer has to be in before the logo ends, and 4 s covers the whole logo.
		WaitForWebTime();
		Host.Run(4f);
		Assert.NotNull(GameObject.Find("MinatoPanel"));
		Assert.Contains(Host.log, l => l.Contains("GameFeatUnityPlugin.loadPopupAd"));
	}

	[Fact]
	public void LinksOpenTheAndroidPageWhenThereIsOneElseTheWebPage()
	{
		Launch();
		Click("TitleSkipButton");
		Host.Run(0.1f);
		Click("HomePageButton");
		Click("ReviewButton");
		// The log keeps click order: the home page has only a web link, and the review has an
		// Android link.
		Assert.Equal(new[] { "OpenURL http://example.com/ei", "OpenURL market://details?id=example.ei" }, Host.log.FindAll(l => l.StartsWith("OpenURL")));
	}
}
