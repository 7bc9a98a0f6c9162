using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Starts the game as the host does and plays host commands, one a line, returning what they print.</summary>
static class Play
{
	public static string PrefsFile;
	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>Each start is a fresh launch: the game's static fields get back the values they had before the first.</summary>
	static void ResetStatics()
	{
		IEnumerable<FieldInfo> fields = typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (firstStatics == null) firstStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
		else foreach (var f in firstStatics) f.Key.SetValue(null, f.Value);
	}

	public static void Start(int seed = 1, string prefsFile = null)
	{
		Engine.Log = TextWriter.Null;
		ResetStatics();
		PrefsFile = prefsFile ?? Path.GetTempFileName();
		Host.Start(seed, PrefsFile);
	}

	/// <summary>The number a screen shows after "name: ".</summary>
	public static int Number(string screen, string name) { return int.Parse(Regex.Match(screen, "(?m)^" + name + ": (-?\\d+)").Groups[1].Value); }

	public static string Do(string commands)
	{
		return string.Concat(commands.Split('\n').Select(Host.Execute));
	}

	/// <summary>Starts with the first-play tutorial already done, as a returning player.</summary>
	public static void StartReturning(int seed = 1)
	{
		string prefs = Path.GetTempFileName();
		PlayerPrefs.FilePath = prefs;
		PrefHelper.SetTutorialPlaying(1);
		Start(seed, prefs);
	}
}
