// Stand-in for Unity 4's UnityEngine (a host program, not rebuilt): objects, components and their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string _name;
		internal bool destroyed;

		/// <summary>
		/// A destroyed object still gives and takes its name here; Unity throws a
		/// MissingReferenceException when a member of a destroyed object is used.
		/// </summary>
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// The type's short name is used, so a GameObject prints as "name (GameObject)"; Unity
		/// prints the full type name for its own types, as in "name (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Host.QueueDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in FindObjectsOfType(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Objects())
			{
				if (!go.Live) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		readonly Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			_transform.Attach(this);
			this.components.Add(_transform);
			Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool IsAsset { get { return transform.root.gameObject.isAsset; } }
		internal bool Live { get { return activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = Live;
			activeSelfFlag = value;
			Host.ActivationChanged(this, was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			if (Live) Host.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (T c in GetComponentsInChildren<T>(false)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in transform.Subtree())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is T) found.Add((T)c);
			}
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) received |= Host.Call((MonoBehaviour)c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// a name, or a path of names ("Parent/Child") that ends at the object, as Unity's GameObject.Find takes
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Host.Objects()) if (go.Live && Ends(go.transform, path)) return go;
			return null;
		}

		static bool Ends(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != path[i]) return false;
			return true;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal void Attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(false); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessage(methodName, value, options); }

		public Animation animation { get { return _gameObject.animation; } }
		public Collider collider { get { return _gameObject.collider; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal void SetEnabledRaw(bool value) { _enabled = value; }
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Host.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// resumes after the frame is drawn (after OnGUI)
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float waitUntil;
		object waitFor;

		internal Coroutine(IEnumerator routine)
		{
			stack.Push(routine);
		}

		internal bool AtEndOfFrame { get { return waitFor is WaitForEndOfFrame; } }

		internal bool Ready()
		{
			if (Time.time < waitUntil || AtEndOfFrame) return false;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			return true;
		}

		internal void MoveNext()
		{
			waitFor = null;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				waitFor = y;
				return;
			}
			done = true;
		}
	}

	// Copies a hierarchy as Unity's Instantiate does: serialized fields copied, references inside the copy pointed at the copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(root, null, map);
			copy.name = root.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (copy.Live) Host.ActivationChanged(copy, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfFlag = false;
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			if (parent != null) go.transform.SetParentRaw(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				nc.Attach(go);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
			go.activeSelfFlag = src.activeSelfFlag;
			return go;
		}

		static bool Serialized(FieldInfo f, Type owner)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			// the stand-ins' own components keep all their state; the game's scripts what Unity serializes
			return f.IsPublic || owner.Assembly.GetName().Name != "Assembly-CSharp" || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, t) || !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).SetEnabledRaw(((Behaviour)src).enabled);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// An array or list whose elements are themselves arrays or lists passes this check and
			// is copied, unlike Unity, which serializes no nested containers.
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(typeof(IEnumerable).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Namespace == "UnityEngine") return v;
			if (t.IsArray)
			{
				Array a = (Array)v, na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			object copy = Activator.CreateInstance(t);
			CopyPlain(v, copy, t, map);
			return copy;
		}

		static void CopyPlain(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}
	}
}
