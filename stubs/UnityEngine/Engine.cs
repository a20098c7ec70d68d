// Stand-in for Unity's static services (the engine is not on this machine): Time, Application and
// scene loading, Debug, Random (System.Random, seeded by InitState), PlayerPrefs saved to a file,
// Resources (registered prefabs; blank art), and the asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Setting fixedDeltaTime does nothing here, and it always reads as deltaTime, which is the
		/// driver's Step. In Unity, setting it changes the physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } set { } }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// These two return simulated time since the last Reset. Unity gives real elapsed seconds
		/// for realtimeSinceStartup. Unity also restarts timeSinceLevelLoad at each scene load,
		/// which this never does.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return time; } }
		/// <summary>
		/// Nothing here reads timeScale, so it has no effect on deltaTime or time. In Unity both
		/// are scaled by it.
		/// </summary>
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { WindowsEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version = "1.0";
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data"); }
		}
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static string loadedLevelName { get { return Driver.CurrentScene; } }
		public static void LoadLevel(string name) { Driver.RequestScene(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// The program keeps running after Quit. Unity ends the player here, outside the editor.
		/// </summary>
		public static void Quit() { PlayerPrefs.Save(); Debug.Log("Application.Quit"); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where the log lines go; the player prints them.</summary>
		public static Action<LogType, string> sink = (t, m) => Console.WriteLine(m);
		public static void Log(object message) { sink(LogType.Log, message?.ToString() ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { sink(LogType.Warning, message?.ToString() ?? "Null"); }
		public static void LogError(object message) { sink(LogType.Error, message?.ToString() ?? "Null"); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { sink(LogType.Exception, e.ToString()); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from seed 0 and is seeded again by Driver.Reset, so every run
		/// repeats the same values. Unity seeds differently per run.
		/// </summary>
		static System.Random s_Random = new System.Random(0);
		public static void InitState(int seed) { s_Random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		/// <summary>
		/// NextDouble is below 1, so max itself is never returned. Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static Vector2 insideUnitCircle
		{
			get { float a = Range(0f, 2 * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
		}
		public static Vector3 insideUnitSphere
		{
			get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; }
		}
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}

	/// <summary>Saved to a JSON file (GAME_PREFS_FILE, else PlayerPrefs.json in persistentDataPath) on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_Values;
		static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Values { get { if (s_Values == null) Load(); return s_Values; } }

		internal static void Load()
		{
			string path = FilePath;
			s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
		}
		public static void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(Values));
		}
		static void Set(string key, JsonElement v)
		{
			if (Values.TryGetValue(key, out JsonElement old) && old.ValueKind == v.ValueKind && old.GetRawText() == v.GetRawText()) return;
			Values[key] = v;
			Save();
		}
		public static void SetInt(string key, int value) { Set(key, JsonSerializer.SerializeToElement(value)); }
		public static void SetFloat(string key, float value) { Set(key, JsonSerializer.SerializeToElement((double)value)); }
		public static void SetString(string key, string value) { Set(key, JsonSerializer.SerializeToElement(value)); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Resources
	{
		/// <summary>A registered prefab, else (art is missing here) a blank asset named after the path.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			GameObject prefab = Driver.LoadPrefab(path);
			if (prefab != null && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			if (prefab != null) return prefab.GetComponent(type);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
	}
	public class Sprite : Object { public bool packed; }
	public class Texture : Object { public int width, height; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Driver.RequestScene(sceneName); }
		/// <summary>
		/// The mode is ignored, so Additive also replaces the current scene. In Unity, Additive
		/// keeps the current scene loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Driver.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Driver.CurrentScene }; }
	}
}
