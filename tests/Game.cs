using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game as `dotnet run --project host` does, on a fresh world and prefs file, and types commands into it.
public static class Game
{
	static Dictionary<FieldInfo, object> optionDefaults;

	public static void Start(string variant = null)
	{
		// The Option fields are read once, before any test has changed them, and every later start
		// writes those first values back.
		if (optionDefaults == null)
		{
			optionDefaults = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in typeof(Option).GetFields(BindingFlags.Public | BindingFlags.Static))
				optionDefaults[f] = f.GetValue(null);
		}
		foreach (var d in optionDefaults)
			d.Key.SetValue(null, d.Value);
		EngineLoop.Reset();
		PageControl.pageStatus = (int)GameStatus.START_PAGE;
		// Each test process gets its own prefs file, and it is emptied next, so every start sees
		// nothing saved.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "ac3-tests-prefs-" + System.Environment.ProcessId + ".json");
		PlayerPrefs.DeleteAll();
		Host.Start(variant);
	}

	// runs the commands and returns what they printed (`show` among them)
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string c in commands)
			Host.Execute(c, output);
		return output.ToString();
	}
}
