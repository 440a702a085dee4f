// The example: Unity's part on the stand-in. Builds the first scene, runs frames in real time (30 a second) and applies
// the user's input lines from standard input between frames, one a frame. The save folder is the first argument, else
// ./save. At the end of input it runs a second more, sends OnApplicationQuit and exits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		// The path is made absolute once at start, so a relative folder keeps pointing at the same
		// place even if the working directory changes later.
		Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		Console.WriteLine("save folder: " + Application.persistentDataPath);
		BlockingCollection<string> input = new BlockingCollection<string>();
		// Console input is read on its own thread so that a blocking ReadLine never stalls the
		// frames.
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) input.Add(line);
			// This marks the end of input, so IsCompleted turns true once the last queued line has
			// been taken.
			input.CompleteAdding();
		});
		// As a background thread it cannot keep the process alive after Main returns while
		// ReadLine still waits.
		reader.IsBackground = true;
		reader.Start();

		Scenes.Register();
		Scenes.FirstScene();
		Stopwatch clock = Stopwatch.StartNew();
		// resume is the time before which no input line is taken. end stays at MaxValue until
		// input runs out.
		double last = 0, resume = 0, end = double.MaxValue;
		while (clock.Elapsed.TotalSeconds < end)
		{
			double now = clock.Elapsed.TotalSeconds;
			// The step is capped, so a two-second stall advances the game by only 0.333 s.
			Step((float)Math.Min(now - last, 1.0 / 3));	// Unity's longest frame step
			last = now;
			string line;
			// At most one line is taken a frame, and none while a wait runs. A wait of 2 read at
			// 5.0 s holds input until 7.0 s.
			if (now >= resume && input.TryTake(out line)) resume = now + Apply(line.Trim());
			else if (now >= resume && input.IsCompleted && end == double.MaxValue) end = now + 1;
			// The sleep counts from this frame's start, so a frame that took 10 ms sleeps about 23
			// ms. A frame that overran gets 0.
			Thread.Sleep(Math.Max(0, (int)((now + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000)));
		}
		// This is sent only after the loop, so the last second of frames has already run.
		Host.Broadcast("OnApplicationQuit");
	}

	// an exception in a script is logged and the game goes on, as in Unity
	static void Step(float deltaTime)
	{
		try { Host.Step(deltaTime); }
		catch (Exception e) { Console.WriteLine("Exception: " + e); }
	}

	// one input line; answers the seconds to wait before the next
	static float Apply(string line)
	{
		Console.WriteLine("> " + line);
		// The line splits into the command and one rest, so a name after click may hold spaces.
		string[] words = line.Split(new[] { ' ' }, 2);
		// Every word of the rest becomes a number, or NaN where it does not parse. The invariant
		// culture reads "1.5" the same on any machine. With no rest the array is empty.
		float[] numbers = Array.ConvertAll(words.Length > 1 ? words[1].Split(' ') : new string[0], s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
		switch (words[0])
		{
		case "click":
			GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
			if (go == null) Console.WriteLine("no active object named '" + (words.Length > 1 ? words[1] : "") + "'");
			else if (!UICamera.Click(go)) Console.WriteLine(words[1] + " takes no click (its collider is off)");
			return 0;
		case "swipe":
			// The name is everything before the last space and dx is the last word, so "swipe Drag
			// Panel 40" holds "Drag Panel".
			int cut = words.Length > 1 ? words[1].LastIndexOf(' ') : -1;
			string held = cut < 0 ? "" : words[1].Substring(0, cut);
			// The cut test comes first. With no rest the numbers array is empty, and indexing it
			// would throw.
			if (cut < 0 || float.IsNaN(numbers[numbers.Length - 1])) Console.WriteLine("swipe <name> <dx>");
			else if (!UICamera.Swipe(GameObject.Find(held), new Vector2(numbers[numbers.Length - 1], 0))) Console.WriteLine("no active draggable panel holds '" + held + "'");
			return 0;
		case "type":
			// The name is the first word and the text is the rest. A missing text submits an empty
			// string.
			string[] typed = words.Length > 1 ? words[1].Split(new[] { ' ' }, 2) : new string[0];
			GameObject field = typed.Length > 0 ? GameObject.Find(typed[0]) : null;
			UIInput input = field != null ? field.GetComponent<UIInput>() : null;
			if (input == null) Console.WriteLine("no active input named '" + (typed.Length > 0 ? typed[0] : "") + "'");
			else
			{
				// The text is set before Submit, so the submit handler sees it.
				input.text = typed.Length > 1 ? typed[1] : "";
				input.Submit();	// the Enter key
			}
			return 0;
		case "touch":
			// A NaN in either sum operand makes the sum NaN, so one test covers both coordinates.
			if (numbers.Length == 2 && !float.IsNaN(numbers[0] + numbers[1])) Host.Move(numbers[0], numbers[1]);	// a press, or a move while pressed
			else Console.WriteLine("touch <x> <y>");
			return 0;
		case "release":
			Host.Release();
			return 0;
		case "tilt":
			if (numbers.Length == 1 && !float.IsNaN(numbers[0])) Host.Tilt(numbers[0]);
			else Console.WriteLine("tilt <x>");
			return 0;
		case "wait":
			// A zero or negative wait adds no delay; the next line is taken on the next frame.
			if (numbers.Length == 1 && !float.IsNaN(numbers[0])) return numbers[0];
			Console.WriteLine("wait <seconds>");
			return 0;
		case "print":
			foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
				if (((Transform)o).parent == null) Print((Transform)o, "");
			return 0;
		// A blank or all-space line is skipped quietly, since Trim leaves it empty.
		case "":
			return 0;
		}
		Console.WriteLine("unknown input: " + line + " (click <name>, touch <x> <y>, release, swipe <name> <dx>, type <name> <text>, tilt <x>, wait <seconds>, print)");
		return 0;
	}

	// an active object and its active children, indented, with its turn and what its label, sprite, texture, centring grid and popup list show
	static void Print(Transform t, string indent)
	{
		StringBuilder s = new StringBuilder(indent + t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) s.Append(" \"" + label.text + "\"");
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null) s.Append(" (" + sprite.spriteName + ")");
		// The turn is printed in whole degrees, and only when it is not zero.
		if (t.localEulerAngles.z != 0f) s.Append(" turned " + t.localEulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + "°");
		UITexture texture = t.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null) s.Append(" <" + texture.mainTexture.name + ">");
		UICenterOnChild center = t.GetComponent<UICenterOnChild>();
		if (center != null && center.centeredObject != null) s.Append(" centred on " + center.centeredObject.name);
		UIPopupList list = t.GetComponent<UIPopupList>();
		if (list != null) s.Append(" [" + string.Join(", ", list.items) + "] selection \"" + list.selection + "\"");
		Console.WriteLine(s);
		// An inactive child is skipped together with its whole subtree.
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Print(child, indent + "  ");
	}
}
