// Stand-in for Unity 4's player loop (a host program, not rebuilt): the life cycle, the frame step, scenes, resources and
// the finger, driven by the program that hosts the game (the example, or a test).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<string> overlaps = new HashSet<string>();
		static string pendingLevel;
		internal static string loadedLevel = "";
		static bool inFrame;

		// every line that Debug wrote, so a run can read what happened
		public static readonly List<string> log = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		internal static Object Resource(string path) { Object o; resources.TryGetValue(path, out o); return o; }

		// A prefab: an asset that lives outside the scene; its copies come out active and run.
		public static T MarkPrefab<T>(T prefab) where T : Object
		{
			GameObject go = prefab as GameObject ?? (prefab as Component).gameObject;
			go.isAsset = true;
			go.activeSelfFlag = true;
			return prefab;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			resources.Clear();
			overlaps.Clear();
			log.Clear();
			pendingLevel = null;
			loadedLevel = "";
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.touchList.Clear();
			Input.acceleration = Vector3.zero;
			Screen.width = 640;
			Screen.height = 1136;
			Animation.all.Clear();
			GUI.drawn.Clear();
		}

		// Input: one finger
		public static void Press(float x, float y) { Input.touchList.Clear(); Input.touchList.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began }); }
		public static void Move(float x, float y)
		{
			if (Input.touchList.Count == 0) { Press(x, y); return; }
			Touch t = Input.touchList[0];
			t.deltaPosition = new Vector2(x, y) - t.position;
			t.position = new Vector2(x, y);
			t.phase = TouchPhase.Moved;
			Input.touchList[0] = t;
		}
		public static void Release()
		{
			if (Input.touchList.Count == 0) return;
			Touch t = Input.touchList[0];
			t.phase = TouchPhase.Ended;
			Input.touchList[0] = t;
		}
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z); }

		// a message that Unity sends to every script, such as OnApplicationPause, OnApplicationFocus or OnApplicationQuit
		public static void Broadcast(string message, object value = null)
		{
			foreach (MonoBehaviour b in Behaviours()) if (!b.destroyed && b.awoken) Call(b, message, value);
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
		}

		public static void Step(float deltaTime = 1f / 30f)
		{
			inFrame = true;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null); }
			// FixedUpdate runs exactly once per Step with the frame's delta, unlike Unity, which
			// runs it zero or more times per frame on its own fixed timestep.
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.started) Call(b, "Update", null);
			Coroutines(co => co.Ready());
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b) && b.started) Call(b, "LateUpdate", null);
			// Animations advance after LateUpdate here, unlike Unity, which updates them after
			// Update and its coroutines but before LateUpdate.
			foreach (Animation a in Animation.all.ToArray()) if (a.gameObject.Live) a.Advance(deltaTime);
			Triggers();
			GUI.drawn.Clear();
			// OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI
			// event, at least for layout and for repaint.
			foreach (MonoBehaviour b in Behaviours()) if (Runs(b)) Call(b, "OnGUI", null);
			Coroutines(co => co.AtEndOfFrame);
			EndOfFrame();
			inFrame = false;
		}

		static void Coroutines(Predicate<Coroutine> due)
		{
			// Only coroutines of running scripts resume, so a disabled script's coroutines wait;
			// Unity keeps running them after the script is disabled.
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b))
					foreach (Coroutine co in b.coroutines.ToArray())
						if (!co.done && due(co)) co.MoveNext();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			for (int i = 0; i < Input.touchList.Count; i++)
			{
				Touch t = Input.touchList[i];
				if (t.phase == TouchPhase.Ended) { Input.touchList.RemoveAt(i--); continue; }
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				Input.touchList[i] = t;
			}
			foreach (MonoBehaviour b in Behaviours()) b.coroutines.RemoveAll(c => c.done);
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; Load(level); }
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
			if (!inFrame) EndOfFrame();
		}

		static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.isAsset && !go.destroyed) DestroyNow(go);
			loadedLevel = name;
			Debug.Log("LoadLevel " + name);
			build();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.Live)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.Live; }

		// Awake once, then OnEnable, for a component whose object is live
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled && !b.onEnableCalled && b.gameObject.Live && !b.destroyed) { b.onEnableCalled = true; Call(b, "OnEnable", null); }
		}
		/// <summary>
		/// Disabling a script clears its coroutines here, unlike Unity, which stops them only when
		/// the object is deactivated or the script is destroyed.
		/// </summary>
		static void Sleep(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.onEnableCalled) return;
			b.onEnableCalled = false;
			b.coroutines.Clear();
			Call(b, "OnDisable", null);
		}

		internal static void ActivationChanged(GameObject go, bool wasLive)
		{
			if (go.Live == wasLive) return;
			foreach (GameObject g in go.transform.Subtree())
			{
				if (go.Live && !g.Live) continue;
				foreach (Component c in g.components.ToArray())
					if (go.Live) Wake(c); else Sleep(c);
			}
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.Live) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}

		internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				Sleep(c);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", null);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach (GameObject g in go.transform.Subtree())
			{
				foreach (Component c in g.components.ToArray())
				{
					Sleep(c);
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", null);
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			go.transform.SetParentRaw(null);
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		// calls a Unity message by name: with the value where the method takes one, else without
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			object[] args = new object[] { value };
			if (m == null || value == null && m.GetParameters()[0].ParameterType.IsValueType) { m = FindMethod(b.GetType(), name, 0); args = null; }
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, args);
				// A message of any name that returns an IEnumerator is started as a coroutine
				// here, unlike Unity, which does this only for some messages such as Start and
				// logs an error for Update.
				if (r is System.Collections.IEnumerator) b.StartCoroutine((System.Collections.IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				// The script's exception is rethrown and ends the Step, unlike Unity, which logs
				// it and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// enabled colliders that come to overlap send OnTriggerEnter to both sides
		static void Triggers()
		{
			// Any two enabled, overlapping colliders trigger here, with no check for isTrigger or
			// a Rigidbody and with no OnTriggerStay or OnTriggerExit, unlike Unity, which needs a
			// trigger collider and a Rigidbody on one side.
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in objects.ToArray())
				if (go.Live)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
			HashSet<string> now = new HashSet<string>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !Collider.Overlap(a, b)) continue;
					string key = a.GetHashCode() + "-" + b.GetHashCode();
					now.Add(key);
					if (overlaps.Contains(key)) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}
	}
}
