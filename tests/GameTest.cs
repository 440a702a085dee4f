using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's host is one per process: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew on the stand-in: nothing left of the last test, a new save folder, the scenes and
// the Resources panels registered as the example registers them.
public abstract class GameTest : IDisposable
{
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
		WWW.redirectHost = "127.0.0.1:9";	// no web clock on this machine unless a test starts one
		Scenes.Register();
	}

	// the main scene as IngameSceneButton loads it, its first frames run
	protected static void StartMainScene()
	{
		Application.LoadLevel("mainScene_new");
		Host.Run(0.5f);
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
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}
}
