// Builds objects as Unity's scene and prefab loader does: inactive while components are added and their fields set,
// Unity's defaults for what a scene file never leaves null, then activated, so Awake sees the fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
	// an inactive root object with these components
	public static GameObject Root(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// a child at the parent's origin; its scripts wake when its (inactive) root is activated
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// a child holding T (and more components), given back as its T
	public static T Child<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		GameObject go = Child(parent, name, more);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Child<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	// a clickable child: a collider (which a disabled UIButton turns off) and these scripts
	public static GameObject Button(GameObject parent, string name, params Type[] scripts)
	{
		GameObject go = Child(parent, name, typeof(BoxCollider), typeof(UIButton));
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	public static GameObject At(GameObject go, float x, float y, float z = 0f)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// blank art: a texture or sound clip that is only its name
	public static T Asset<T>(string name) where T : Object, new()
	{
		T asset = new T();
		asset.name = name;
		return asset;
	}

	// activates the roots in this order (Awake, OnEnable) after filling in Unity's defaults
	public static void Activate(params GameObject[] roots)
	{
		foreach (GameObject root in roots) Defaults(root);
		foreach (GameObject root in roots) root.SetActive(true);
	}

	// a prefab: kept out of the scene; Instantiate gives active copies that run
	public static GameObject Prefab(GameObject go)
	{
		Defaults(go);
		return Host.MarkPrefab(go);
	}

	// What Unity's deserializer does to the scripts' serialized fields: a string is never null but empty, an array or
	// list empty, a [Serializable] class an instance; missing object references stay null.
	static void Defaults(GameObject root)
	{
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
			if (b.GetType().Assembly != typeof(Object).Assembly) Fill(b, 0);
	}

	static void Fill(object o, int depth)
	{
		for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(o);
				if (v == null)
				{
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (Plain(ft) && depth < 7) v = Activator.CreateInstance(ft);
					if (v != null) f.SetValue(o, v);
				}
				if (v != null && Plain(ft) && depth < 7) Fill(v, depth + 1);
				if (v is Array && Plain(ft.GetElementType()) && depth < 7)
					foreach (object e in (Array)v) if (e != null) Fill(e, depth + 1);
			}
	}

	static bool Plain(Type t)
	{
		return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray;
	}
}
