using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Job 19: GameManager asks the title scene's wwwTime for the web time; only a good answer verifies the device clock.
public class WebTimeTests : GameTest
{
	[Fact]
	public void TheWebClocksAnswerVerifiesTheTimeFromTheFirstScene()
	{
		WWW.redirectHost = TimeServerHost;
		Scenes.FirstScene();
		Host.Step(0.001f);
		Host.Step(0.001f);
		Assert.Equal("titleScene", Application.loadedLevelName);
		Assert.False(GameManager.Instance.IsVerifycationTimeSync());
		WaitForWebTime();
		Assert.True(GameManager.Instance.IsVerifycationTimeSync());
	}

	[Fact]
	public void AFailedRequestAnswersFalseAtOnce()
	{
		WWW.redirectHost = ClosedHost();
		Application.LoadLevel("titleScene");
		WaitForWebTime();
		Assert.Contains("time sync : False", Host.log);
		Assert.False(GameManager.Instance.IsVerifycationTimeSync());
	}

	[Fact]
	public void ARequestNeverAnsweredTimesOutFalseAfterThreeSeconds()
	{
		using TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();	// takes the connection, never answers
		WWW.redirectHost = "127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
		Application.LoadLevel("titleScene");
		Host.Run(2.9f);
		Assert.DoesNotContain("time sync : False", Host.log);
		Host.Run(0.2f);
		Assert.Contains("time sync : False", Host.log);
		Assert.False(GameManager.Instance.IsVerifycationTimeSync());
	}
}
