using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the game as the host does and plays host commands, one a line, returning what they print.</summary>
static class Play
{
	public static string PrefsFile;

	public static void Start(int seed = 1, string prefsFile = null)
	{
		Engine.Log = TextWriter.Null;
		PrefsFile = prefsFile ?? Path.GetTempFileName();
		Host.Start(seed, PrefsFile);
	}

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
