// Stand-in for the GameSelection "more apps" ad plug-in for Android: logs the call (no ad, no button image comes back).
// The other ad SDKs (GameFeat, AMoAd) are reached through AndroidJavaClass, which the UnityEngine stand-in logs.
using UnityEngine;

public static class GameSelectionUnityPlugin
{
	public static void showGameSelection(string gameObjectName)
	{
		Debug.Log("GameSelectionUnityPlugin.showGameSelection " + gameObjectName);
	}
}
