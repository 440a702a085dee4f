/*
 * Tests point WWW at a chosen host, load the title scene and read GameManager's time-verification
 * flag and the host log. A working time server sets the flag, and a closed host logs a false sync
 * at once. A loopback listener that accepts the connection but stays silent shows the three-second
 * timeout, and that an answer arriving after it is dropped.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// GameManager asks the title scene's wwwTime for the web time; only a good answer verifies the device clock.
public class WebTimeTests : GameTest
{
	[Fact]
	public void TheWebClocksAnswerVerifiesTheTimeFromTheFirstScene()
	{
		WWW.redirectHost = TimeServerHost;
		Scenes.FirstScene();
		// Two short steps are enough for the first scene to hand over to titleScene, and the flag
		// is still false because no web answer has been handled yet.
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
	public void ARequestNotAnsweredInThreeSecondsTimesOutFalseAndItsLateAnswerIsNotTaken()
	{
		using TcpListener slow = new TcpListener(IPAddress.Loopback, 0);
		slow.Start();	// takes the connection, answers only when told
		ManualResetEventSlim timedOut = new ManualResetEventSlim();
		Task answer = Task.Run(() =>
		{
			using TcpClient client = slow.AcceptTcpClient();
			// The accepting thread blocks here until the test has seen the timeout, so the reply
			// can only come late.
			timedOut.Wait();
			client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
		});
		// Port 0 in the listener let the system pick a free port, and WWW is redirected to it.
		WWW.redirectHost = "127.0.0.1:" + ((IPEndPoint)slow.LocalEndpoint).Port;
		Application.LoadLevel("titleScene");
		// The 2.9 s and 3.1 s marks bracket the three-second limit.
		Host.Run(2.9f);
		Assert.DoesNotContain("time sync : False", Host.log);
		Host.Run(0.2f);
		Assert.Contains("time sync : False", Host.log);
		Assert.False(GameManager.Instance.IsVerifycationTimeSync());

		timedOut.Set();
		answer.Wait();
		// This gives 100 × 5 ms of real time, stepping the host each time, so that a late reply
		// would have a chance to be processed.
		for (int i = 0; i < 100; i++)
		{
			Thread.Sleep(5);
			Host.Step(0.001f);
		}
		Assert.DoesNotContain("GetWWWTIMe complete", Host.log);
	}
}
