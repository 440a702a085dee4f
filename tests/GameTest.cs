using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The stand-in's host is one per process: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew on the stand-in: nothing left of the last test, a new save folder, the scenes and
// the Resources panels registered as the example registers them.
public abstract class GameTest : IDisposable
{
	// the web clock's stand-in (stubs/TimeServer), one for all tests
	static readonly TcpListener timeServer = TimeServer.Start(0);

	// where the ei of stage 0 hang on the screen
	protected static readonly Vector2[] Places = { new Vector2(220, 828), new Vector2(420, 828), new Vector2(220, 528), new Vector2(420, 528) };

	/// <summary>
	/// A new folder for each test instance, so no save carries from one test to another.
	/// </summary>
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "ei-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Restart();
	}

	// the game closed and started again: only the save folder stays
	protected void Restart()
	{
		Host.Reset();
		Application.persistentDataPath = saveFolder;
		WWW.redirectHost = "127.0.0.1:9";	// no web clock on this machine unless a test asks TimeServerHost
		// Debug lines stay off unless a test sets the variable after this.
		Environment.SetEnvironmentVariable("EI_DEBUG", null);
		Scenes.Register();
	}

	// the main scene as IngameSceneButton loads it, its first frames run
	protected static void StartMainScene()
	{
		Application.LoadLevel("mainScene_new");
		Host.Run(0.5f);
	}

	protected static string TimeServerHost { get { return "127.0.0.1:" + ((IPEndPoint)timeServer.LocalEndpoint).Port; } }

	// a port that nobody listens at
	protected static string ClosedHost()
	{
		// Port 0 takes a free port. Stopping the listener leaves that port unanswered.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		closed.Stop();
		return "127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
	}

	// frames of 1 ms run until the web time is answered (long before wwwTime's 3 s timeout)
	protected static void WaitForWebTime()
	{
		// At most 1000 tries, each sleeping 5 ms so the clock's answer can arrive and then
		// stepping 1 ms of game time.
		for (int i = 0; i < 1000 && !Host.log.Exists(l => l.StartsWith("time sync")); i++)
		{
			Thread.Sleep(5);
			Host.Step(0.001f);
		}
	}

	// the game started from the title, the web clock at that host, then IngameSceneButton to the main scene
	protected YamiTicketAnimationPanel StartFromTheTitle(string clockHost)
	{
		Restart();
		WWW.redirectHost = clockHost;
		Application.LoadLevel("titleScene");
		WaitForWebTime();
		Click("TitleSkipButton");
		Host.Run(0.2f);
		Click("IngameSceneButton");
		Host.Run(0.5f);
		return GameObject.FindObjectOfType<YamiTicketAnimationPanel>();
	}

	// the stage select opened by ShopButton, the round started by YamiStartButton, its start panel closed
	protected static void StartRoundByClicks()
	{
		Click("ShopButton");
		Host.Run(0.5f);
		Click("YamiStartButton");
		Host.Step();
		Click("StartDryCloseButton");
	}

	// the clock moved past the drying time
	protected static void Dry()
	{
		// 20 s back in UTC, so the drying time counts as passed.
		DataManager.Instance.SetStartDryTime(DateTime.UtcNow.AddSeconds(-20));
		Host.Run(1.5f);
	}

	// an ei pulled down from where it hangs
	protected static void Pull(Vector2 p)
	{
		Host.Press(p.x, p.y);
		Host.Step();
		// The 130 px drag, held for half a second, is what pulls the ei down.
		Host.Move(p.x, p.y - 130);
		Host.Run(0.5f);
		Host.Release();
		Host.Run(1.5f);
	}

	// a click on the active object of that name, as NGUI sends it
	protected static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active " + name);
		Assert.True(UICamera.Click(go), name + " takes no click");
	}

	protected static T Find<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active " + name);
		return go.GetComponent<T>();
	}

	public void Dispose()
	{
		Host.Reset();
		// Removes the folder with its files only after the host is reset.
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}
}
