// Stand-in for Unity 4's UnityEngine (a host program, not rebuilt): time, input, screen, camera, physics as plain data,
// resources, scenes, logging, textures, sound, legacy animation, GUI, WWW and the Android bridge (the device's stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 acceleration { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed and writable here; Unity's width and height are read-only and report the real
		/// screen.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");
		public static string loadedLevelName { get { return Host.loadedLevel; } }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// Only logs; Unity opens the address in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.Resource(path); }
		/// <summary>
		/// Does nothing and returns void; Unity's frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.log.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// The enabled flag is not checked; Unity gives the first enabled camera tagged
				// MainCamera.
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
		// orthographic, one unit a pixel, the screen's centre on the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Ignores rotation and orthographic size; Unity maps the point through the camera's
			// projection.
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width * 0.5f, c.y + p.y - Screen.height * 0.5f, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width * 0.5f, p.y - c.y + Screen.height * 0.5f, p.z - c.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal virtual bool Round { get { return false; } }

		internal static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.transform.TransformPoint(a.center), pb = b.transform.TransformPoint(b.center);
			Vector3 ha = Vector3.Scale(a.HalfSize, Abs(a.transform.lossyScale)), hb = Vector3.Scale(b.HalfSize, Abs(b.transform.lossyScale));
			// The radius scales by the x axis alone; Unity scales a sphere's radius by the largest
			// absolute axis of lossyScale.
			if (a.Round && b.Round) return (pa - pb).magnitude < ha.x + hb.x;
			if (!a.Round && !b.Round) return Mathf.Abs(pa.x - pb.x) < ha.x + hb.x && Mathf.Abs(pa.y - pb.y) < ha.y + hb.y && Mathf.Abs(pa.z - pb.z) < ha.z + hb.z;
			if (a.Round) { Vector3 t = pa; pa = pb; pb = t; t = ha; ha = hb; hb = t; }
			Vector3 closest = new Vector3(Mathf.Clamp(pb.x, pa.x - ha.x, pa.x + ha.x), Mathf.Clamp(pb.y, pa.y - ha.y, pa.y + ha.y), Mathf.Clamp(pb.z, pa.z - ha.z, pa.z + ha.z));
			return (closest - pb).magnitude < hb.x;
		}
		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 HalfSize { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 HalfSize { get { return Vector3.one * radius; } }
		internal override bool Round { get { return true; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.forward;
		public JointSpring spring;
		public bool useSpring;
	}

	public class LineRenderer : Component
	{
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			// format and mipmap are ignored; Unity stores the given format and builds mip levels
			// when asked.
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void Apply() { }
		// the stand-in draws nothing: the screen it reads is blank (opaque black)
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < source.height; y++)
				for (int x = 0; x < source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		// rows from the top, RGBA bytes, as image files hold them
		internal byte[] Rgba()
		{
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = (byte)(Mathf.Clamp01(c.r) * 255f); data[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255f);
					data[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255f); data[i + 3] = (byte)(Mathf.Clamp01(c.a) * 255f);
				}
			return data;
		}
		public bool LoadImage(byte[] data)
		{
			try
			{
				StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = img.Width;
				height = img.Height;
				pixels = new Color[width * height];
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						int i = (y * width + x) * 4;
						pixels[(height - 1 - y) * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
					}
				return true;
			}
			catch (Exception) { return false; }
		}
		public byte[] EncodeToPNG()
		{
			MemoryStream ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Writable and one second for every clip; Unity's length is read-only and comes from the
		/// audio data.
		/// </summary>
		public float length = 1f;
	}

	// keeps what it plays and writes it to the output, so a run can see which sound played
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop; Unity clears it
		/// when such a clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; Played(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Played(clip); }
		void Played(AudioClip c) { played.Add(c); Debug.Log("AudioSource " + name + " plays " + (c == null ? "nothing" : c.name)); }
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float length = 1f;
		public bool enabled;
	}

	// Unity 4's legacy Animation: states advance with the frames and stop at either end
	public class Animation : Behaviour
	{
		internal static readonly List<Animation> all = new List<Animation>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public Animation() { all.Add(this); }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name gets a new state one second long; Unity gives null for a name
				// with no clip.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }
		/// <summary>
		/// Always returns true; Unity returns false when no clip has that name.
		/// </summary>
		public bool Play(string name) { foreach (AnimationState s in states.Values) s.enabled = false; this[name].enabled = true; return true; }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }

		internal void Advance(float dt)
		{
			if (destroyed) { all.Remove(this); return; }
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time > s.length || s.time < 0) { s.enabled = false; s.time = Mathf.Clamp(s.time, 0, s.length); }
			}
		}
	}

	public static class GUI
	{
		// what OnGUI drew this frame
		public static readonly List<Texture> drawn = new List<Texture>();
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { drawn.Add(image); }
	}

	// A real HTTP GET. The setting redirectHost (the environment variable WWW_REDIRECT_HOST, e.g. 127.0.0.1:8080) sends
	// every request to that host instead of the one in the URL.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public static string redirectHost = Environment.GetEnvironmentVariable("WWW_REDIRECT_HOST");
		readonly System.Threading.Tasks.Task task;
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public void Dispose() { }

		public WWW(string url)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			if (!string.IsNullOrEmpty(redirectHost))
			{
				UriBuilder b = new UriBuilder(url);
				string[] hp = redirectHost.Split(':');
				b.Host = hp[0];
				b.Port = hp.Length > 1 ? int.Parse(hp[1]) : 80;
				url = b.Uri.ToString();
			}
			task = Fetch(url);
		}

		async System.Threading.Tasks.Task Fetch(string address)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(address))
				{
					foreach (var h in r.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in r.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
		}
	}

	// The device's stand-in: each call to Java is logged, and answers nothing.
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject new " + className + Args(args)); }
		protected static string Args(object[] args) { return "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")"; }
		public void Call(string method, params object[] args) { Debug.Log("AndroidJavaObject " + className + "." + method + Args(args)); }
		public void CallStatic(string method, params object[] args) { Debug.Log("AndroidJavaClass " + className + "." + method + Args(args)); }
		public T GetStatic<T>(string field) { Debug.Log("AndroidJavaClass " + className + "." + field); return Answer<T>(field); }
		/// <summary>
		/// Gives default(T), or a new logging object named after the field; Unity returns the Java
		/// field's value.
		/// </summary>
		static T Answer<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T); }
		public void Dispose() { Debug.Log("AndroidJavaObject dispose " + className); }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
