// Stand-in for the Prime31 Twitter and Facebook plug-ins for Android: no network. Each call is logged with
// Debug.Log; logins always succeed and posts always finish. Their answers (events, completion handlers) arrive on a
// later frame, as the native side's messages do, and skip handlers whose object has been destroyed.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(JsonSerializer.Serialize(obj));
		}
	}

	// runs the plug-ins' answers in the next frame's Update
	internal class Later : MonoBehaviour
	{
		static Later runner;
		List<Action> queue = new List<Action>();

		internal static void Do(Action action)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("Prime31Manager");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Later>();
			}
			runner.queue.Add(action);
		}

		void Update()
		{
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action a in now) a();
		}

		internal static bool Alive(Delegate handler)
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			return !(handler.Target is UnityEngine.Object) || owner != null;
		}

		internal static void Raise(Action e)
		{
			if (e == null) return;
			foreach (Action h in e.GetInvocationList()) if (Alive(h)) h();
		}

		internal static void Raise<T>(Action<T> e, T arg)
		{
			if (e == null) return;
			foreach (Action<T> h in e.GetInvocationList()) if (Alive(h)) h(arg);
		}
	}
}

#pragma warning disable 0067 // loginFailedEvent and tweetSheetCompletedEvent never come: logins and posts succeed here
public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
	public static event Action<bool> tweetSheetCompletedEvent;

	internal static void LoginSucceeded(string username) { Prime31.Later.Raise(loginSucceededEvent, username); }
	internal static void RequestDidFinish(object result) { Prime31.Later.Raise(requestDidFinishEvent, result); }
	internal static void RequestDidFail(string error) { Prime31.Later.Raise(requestDidFailEvent, error); }
}

public static class TwitterAndroid
{
	static bool loggedIn;

	/// <summary>
	/// Only the consumer key is logged and the secret goes nowhere, unlike the plug-in, which
	/// passes both keys to its native Twitter client.
	/// </summary>
	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("TwitterAndroid.init " + consumerKey);
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	// the user logs in as "player"
	public static void showLoginDialog()
	{
		Debug.Log("TwitterAndroid.showLoginDialog");
		Prime31.Later.Do(() =>
		{
			loggedIn = true;
			TwitterManager.LoginSucceeded("player");
		});
	}

	public static void logout()
	{
		Debug.Log("TwitterAndroid.logout");
		loggedIn = false;
	}

	public static void postStatusUpdate(string status, byte[] image)
	{
		Debug.Log("TwitterAndroid.postStatusUpdate \"" + status + "\" with image of " + image.Length + " bytes");
		Prime31.Later.Do(() =>
		{
			if (!loggedIn)
			{
				TwitterManager.RequestDidFail("not logged in");
				return;
			}
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["text"] = status;
			TwitterManager.RequestDidFinish(result);
		});
	}
}

public enum FacebookSessionDefaultAudience
{
	None,
	OnlyMe,
	Friends,
	Everyone,
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action reauthorizationSucceededEvent;

	internal static void SessionOpened() { Prime31.Later.Raise(sessionOpenedEvent); }
	internal static void ReauthorizationSucceeded() { Prime31.Later.Raise(reauthorizationSucceededEvent); }
}

public static class FacebookAndroid
{
	static bool sessionValid;
	static List<object> permissions = new List<object>();

	/// <summary>
	/// printDebug is ignored here, unlike the plug-in, where it switches the native side's debug
	/// logging.
	/// </summary>
	public static void init(bool printDebug)
	{
		Debug.Log("FacebookAndroid.init");
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void logout()
	{
		Debug.Log("FacebookAndroid.logout");
		sessionValid = false;
		permissions.Clear();
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	public static void loginWithReadPermissions(string[] readPermissions)
	{
		Debug.Log("FacebookAndroid.loginWithReadPermissions " + string.Join(",", readPermissions));
		Prime31.Later.Do(() =>
		{
			sessionValid = true;
			Grant(readPermissions);
			FacebookManager.SessionOpened();
		});
	}

	/// <summary>
	/// The default audience is only logged and has no effect here, unlike the plug-in, which sets
	/// who can see the app's posts.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions " + string.Join(",", publishPermissions) + " " + defaultAudience);
		Prime31.Later.Do(() =>
		{
			Grant(publishPermissions);
			FacebookManager.ReauthorizationSucceeded();
		});
	}

	static void Grant(string[] granted)
	{
		foreach (string p in granted)
		{
			if (!permissions.Contains(p)) permissions.Add(p);
		}
	}
}

public class Facebook
{
	public static Facebook instance = new Facebook();

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook.postImage \"" + message + "\" with image of " + image.Length + " bytes");
		Prime31.Later.Do(() =>
		{
			if (completionHandler == null || !Prime31.Later.Alive(completionHandler)) return;
			if (!FacebookAndroid.isSessionValid())
			{
				completionHandler("not logged in", null);
				return;
			}
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["message"] = message;
			completionHandler(null, result);
		});
	}
}
