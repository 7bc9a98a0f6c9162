// The start: builds the game's scenes and plays the engine's part, reading the player's commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
	public static void Main(string[] args)
	{
		int seed = 1;
		string prefs = "playerprefs.txt";
		// Flags are read in pairs and a trailing flag without a value is ignored, so "--seed 7
		// --prefs" keeps seed 7 and the default prefs file; an unknown flag is skipped along with
		// the word after it.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--prefs") prefs = args[i + 1];
		}
		Host.Start(seed, prefs);
		string line;
		// Reading stops at end of input or once a quit command sets QuitRequested, and each
		// command's printed text is written straight out.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Console.Write(Host.Execute(line));
	}
}

/// <summary>Builds the scenes and carries out the commands: wait, tap, swipe, touch, type, key, app, show, quit.</summary>
public static class Host
{
	static readonly Vector2 TouchPoint = new Vector2(360f, 640f);

	public static void Start(int seed, string prefsFile)
	{
		Engine.Reset();
		PlayerPrefs.FilePath = prefsFile;
		// Seeding the engine's random generator makes a run with the same seed and commands play
		// out the same way.
		Random.InitState(seed);
		Engine.RegisterScene("main", MainScene.Build);
		Engine.RegisterScene("alternative", AlternativeScene.Build);
		Engine.LoadScene("main");
	}

	/// <summary>Carries out one command line and returns what it prints.</summary>
	public static string Execute(string line)
	{
		int hash = line.IndexOf('#');
		// Text after '#' is dropped and the rest is split on whitespace, so "tap Play # start"
		// becomes ["tap", "Play"].
		string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return "";
			case "tap": return Tap(w[1]);
			case "swipe":
				// The optional count repeats the swipe, so "swipe left 3" makes three swipes and
				// waits 0.2 s after each.
				for (int n = w.Length > 2 ? int.Parse(w[2]) : 1; n > 0; n--) Swipe(w[1]);
				return "";
			case "touch":
				Touches(new Touch { phase = TouchPhase.Began, position = TouchPoint }, new Touch { phase = TouchPhase.Ended, position = TouchPoint });
				return "";
			case "type":
				InputField field = Visible<InputField>().FirstOrDefault(f => f.name == w[1]);
				if (field == null) return "no input field " + w[1] + "\n";
				// The words after the field name are joined with single spaces, so repeated spaces
				// in the typed text collapse to one.
				field.text = string.Join(" ", w.Skip(2));
				return "";
			case "key":
				// Whatever key is named, only Escape is pressed.
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				return "";
			case "app":
				// Only the word "pause" sends true; any other argument sends false.
				Engine.Broadcast("OnApplicationPause", w[1] == "pause");
				Engine.Frame();
				return "";
			case "show": return Show();
			case "quit": Engine.QuitRequested = true; return "";
		}
		return "unknown command " + w[0] + "\n";
	}

	static string Tap(string name)
	{
		// Only enabled buttons count, and the first one found with that name gets the tap.
		Button button = Visible<Button>().FirstOrDefault(b => b.name == name);
		if (button == null) return "no button " + name + "\n";
		button.onClick.Invoke();
		Engine.Frame();
		return "";
	}

	static void Swipe(string direction)
	{
		// Any direction other than left, right or up is taken as down.
		Vector2 d = direction == "left" ? new Vector2(-100f, 0f) : direction == "right" ? new Vector2(100f, 0f)
			: direction == "up" ? new Vector2(0f, 100f) : new Vector2(0f, -100f);
		Touches(new Touch { phase = TouchPhase.Began, position = TouchPoint },
			new Touch { phase = TouchPhase.Moved, position = TouchPoint + d, deltaPosition = d },
			new Touch { phase = TouchPhase.Ended, position = TouchPoint + d });
		Engine.Run(0.2f);
	}

	/// <summary>One touch phase a frame.</summary>
	static void Touches(params Touch[] phases)
	{
		// Each phase gets its own frame, so Began, Moved and Ended are seen one after another.
		foreach (Touch t in phases) { Input.SetTouches(t); Engine.Frame(); }
	}

	static IEnumerable<T> Visible<T>() where T : Behaviour
	{
		return Object.FindObjectsOfType<T>().Where(c => c.enabled);
	}

	/// <summary>Every visible text and button, then the tagged objects up to 60 units ahead of the player.</summary>
	public static string Show()
	{
		var s = new StringBuilder();
		foreach (Behaviour c in Object.FindObjectsOfType<Behaviour>().Where(c => c.enabled))
		{
			// Texts holding only whitespace are skipped, and line breaks are shown as " / ".
			if (c is Text t && t.text.Trim().Length > 0) s.Append(t.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
			else if (c is Button) s.Append('[').Append(c.name).Append("]\n");
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null) return s.ToString();
		Vector3 p = player.transform.position;
		// Distance is measured along z only and kept from 0 to 60 inclusive, nearest first.
		var ahead = Object.FindObjectsOfType<Transform>()
			.Where(t => t.tag != "Untagged" && t.tag != "Player" && t.tag != "MainCamera" && t.tag != "ground")
			.Select(t => new { t, d = t.position.z - p.z }).Where(a => a.d >= 0f && a.d <= 60f).OrderBy(a => a.d);
		foreach (var a in ahead)
		{
			float x = a.t.position.x;
			// With x = 2 the lane is right; x between -1.25 and 1.25 counts as middle.
			string lane = x < -1.25f ? "left" : x > 1.25f ? "right" : "middle";
			s.Append("ahead: ").Append(a.t.tag).Append(' ').Append(lane).Append(' ').Append(Math.Round(a.d)).Append('\n');
		}
		return s.ToString();
	}
}
