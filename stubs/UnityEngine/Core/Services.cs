// Stand-in for the Unity engine: Application, Debug (to stderr), PlayerPrefs (kept in a file), Resources (what the
// host registers, or a blank placeholder for art) and SceneManager (scenes built by the host's builder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
public static class Application {
	public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
	// set by Quit; the host ends the program when it sees it
	public static bool isQuitting { get; internal set; }
	public static void Quit() => isQuitting = true;
}

public static class Debug {
	public static void Log(object message) => Console.Error.WriteLine(message);
	public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
}

// a key's value is kept with its kind ("i:", "f:", "s:"); every change is written to FilePath at once
public static class PlayerPrefs {
	static string path;
	static Dictionary<string, string> values;
	public static string FilePath {
		get => path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArmorClash3", "PlayerPrefs.json");
		set { path = value; values = null; }
	}
	static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
		? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
	static string Get(string key, string kind) => Values.TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null;
	static void Set(string key, string value) { Values[key] = value; Save(); }

	public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
	public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "f:") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
	public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
	public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
	public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
	public static void SetString(string key, string value) => Set(key, "s:" + value);
	public static void DeleteAll() { Values.Clear(); Save(); }
	public static void Save() {
		var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
		Directory.CreateDirectory(dir);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
	}
}

public static class Resources {
	static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
	public static void Register(string path, Object asset) => assets[path] = asset;
	public static Object Load(string path) => Load(path, typeof(Object));
	public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
	// what the host registered; else for an art type (sprite, texture, clip, material...) a blank one named after the path
	public static Object Load(string path, Type systemTypeInstance) {
		if (assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a)) return a;
		var t = systemTypeInstance;
		if (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsAbstract) return null;
		var blank = (Object)Activator.CreateInstance(t, true);
		blank.name = path.Substring(path.LastIndexOf('/') + 1);
		return blank;
	}
}
}

namespace UnityEngine.SceneManagement {
public enum LoadSceneMode { Single, Additive }
public struct Scene { public string name { get; internal set; } }
// a scene loads at the end of the frame: the old one is destroyed (DontDestroyOnLoad objects stay), the host's builder makes the new one
public static class SceneManager {
	internal static string activeName = "";
	public static Scene GetActiveScene() => new Scene { name = activeName };
	public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.RequestScene(sceneName, mode);
	public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.RequestScene(sceneName, mode);
}
}
