// Stand-in for Unity 4.6's runtime services: Time, Application (scene loading, log callback, focus/pause messages),
// Debug, PlayerPrefs (kept in a file), SystemInfo (this machine), Screen and Input (keys the host presses).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// fixedTime here is always equal to time; in Unity it is the time at which the latest
		/// FixedUpdate started, so it moves in steps of fixedDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static int frameCount { get { return Engine.s_Frame; } }
		static float s_LevelLoadTime;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
			// realtimeSinceStartup moves only by the dt the host passes in, so a stalled frame
			// adds nothing; Unity's value follows the wall clock and is not affected by timeScale.
			realtimeSinceStartup += dt;
		}
		internal static void LevelLoaded() { s_LevelLoadTime = time; }
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = s_LevelLoadTime = 0; timeScale = 1f; }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback s_LogCallback;
		static readonly List<string> s_Levels = new List<string>();
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }
		public static bool isLoadingLevel { get { return Engine.s_PendingLevel != null || Engine.s_Loads.Count > 0; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		/// <summary>
		/// The platform is fixed at Android here, and isMobilePlatform is always true, whatever
		/// machine runs this; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		/// <summary>Set by Quit; the host program ends when it sees it.</summary>
		public static bool quitRequested { get; private set; }
		/// <summary>The last URL the game asked to open (the host prints it).</summary>
		public static string openedURL { get; private set; }
		public static string dataPath { get { return Path.GetDirectoryName(Engine.ResourcesRoot); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }

		public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation(name);
			Engine.s_Loads.Add(op);
			return op;
		}
		internal static int SetLoaded(string name)
		{
			if (!s_Levels.Contains(name)) s_Levels.Add(name);
			loadedLevelName = name;
			// loadedLevel is the position at which this name was first loaded (the first level is
			// 0, a new name gets the next number, and a name loaded again keeps its number); Unity
			// gives the level's index in the build settings.
			loadedLevel = s_Levels.IndexOf(name);
			Time.LevelLoaded();
			return loadedLevel;
		}
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { s_LogCallback = handler; }
		internal static void RaiseLog(string condition, string stack, LogType type) { if (s_LogCallback != null) s_LogCallback(condition, stack, type); }

		/// <summary>Host-facing: the app goes to the background (false) or comes back (true), as a device sends it.</summary>
		public static void SetFocus(bool focus)
		{
			foreach (GameObject go in Engine.AllSceneObjects().ToArray())
			{
				Engine.SendMessage(go, "OnApplicationPause", !focus);
				Engine.SendMessage(go, "OnApplicationFocus", focus);
			}
		}
		internal static void Reset()
		{
			s_LogCallback = null; s_Levels.Clear(); loadedLevelName = null; loadedLevel = 0; quitRequested = false; openedURL = null; targetFrameRate = -1;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		public static void LogException(Exception e, Object context) { Write(LogType.Exception, e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d, bool depthTest) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d, bool depthTest) { }
		public static void Break() { }
		public static void DebugBreak() { }
		public static void ClearDeveloperConsole() { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = type + ": " + text;
			lock (Engine.Log) Engine.Log.Add(line);
			if (Engine.LogSink != null) Engine.LogSink(type, text);
			Application.RaiseLog(text, type == LogType.Exception ? ((Exception)message).StackTrace ?? "" : "", type);
		}
	}

	/// <summary>Kept in a file, one key a line, as the device keeps them between starts.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return s_Values;
			}
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { string v; return Values.TryGetValue(key, out v) ? v : def; }
		public static int GetInt(string key, int def = 0) { int v; return int.TryParse(GetString(key, null), out v) ? v : def; }
		public static float GetFloat(string key, float def = 0f) { float v; return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : def; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).ToArray());
		}
		/// <summary>Host-facing: drop what is held in memory (the file stays).</summary>
		public static void Forget() { s_Values = null; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? (Environment.MachineName + "-" + Environment.UserName); }
		}
		/// <summary>
		/// Unity reports the device's model name; here the value is built from the OS platform and
		/// whether the OS is 64-bit.
		/// </summary>
		public static string deviceModel { get { return Environment.OSVersion.Platform + " " + (Environment.Is64BitOperatingSystem ? "x64" : "x86"); } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		/// <summary>
		/// Unity reports the device's memory in megabytes; here it is always 4096.
		/// </summary>
		public static int systemMemorySize { get { return 4096; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and Screen.height are read-only and follow the real screen; here
		/// they are plain fields that start at 1280 by 720 and change only when code assigns them.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B = 98, C = 99, D = 100, E = 101, S = 115, W = 119, Mouse0 = 323 }

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static int s_DownFrame = -1;
		public static bool GetKey(KeyCode k) { return s_Held.Contains(k) || GetKeyDown(k); }
		public static bool GetKeyDown(KeyCode k) { return s_DownFrame >= Engine.s_Frame && s_Down.Contains(k); }
		/// <summary>
		/// Key releases are never reported here, unlike Unity, which is true on the frame a key
		/// goes up. The mouse buttons below also always give false, and touchCount is always 0.
		/// </summary>
		public static bool GetKeyUp(KeyCode k) { return false; }
		public static bool GetMouseButton(int b) { return false; }
		public static bool GetMouseButtonDown(int b) { return false; }
		public static bool GetMouseButtonUp(int b) { return false; }
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }
		/// <summary>Host-facing: the key is down during the next frame, as one press of a device's key.</summary>
		public static void PressKey(KeyCode k) { s_Down.Add(k); s_DownFrame = Engine.s_Frame + 1; }
		internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_DownFrame = -1; }
	}
}
