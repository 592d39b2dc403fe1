// Stand-in for the Unity engine's platform services (UnityEngine): Input set by the host, Application,
// Debug (prints), Screen, SystemInfo, Cursor, PlayerPrefs kept in a file, WWW over HTTP, SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttonsDown = new HashSet<string>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool[] mouseButtons = new bool[3];
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }

		// Set by the host: axes hold their value, buttons and keys are down for one frame.
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void PressButton(string name) { buttonsDown.Add(name); }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void SetMouse(Vector3 position, bool? down = null) { mousePosition = position; if (down.HasValue) mouseButtons[0] = down.Value; }
		internal static void EndFrame() { buttonsDown.Clear(); keys.Clear(); }
		internal static void Reset() { axes.Clear(); EndFrame(); mouseButtons = new bool[3]; touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android }
	public static class Application
	{
		public static bool isPlaying = true, isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static event Action Quitting;
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Logs and raises Quitting but never ends the process, unlike a Unity player, which shuts
		/// down.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); if (Quitting != null) Quitting(); }
	}

	public static class Debug
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogError(object message) { Output("Error: " + message); }
		public static void LogException(Exception e) { Output("Exception: " + e); }
	}

	/// <summary>
	/// Fixed numbers the host may assign, unlike Unity, which reports the real display size.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 720; }
	public static class SystemInfo { public static string deviceName = Environment.MachineName; }
	public static class Cursor { public static bool visible = true; }

	// Kept in prefs.txt (key, tab, value) in the folder that Folder names (env UNITY_PREFS_DIR, else ./prefs).
	public static class PlayerPrefs
	{
		static string folder = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR") ?? "prefs";
		static Dictionary<string, string> values;
		public static string Folder { get { return folder; } set { folder = value; values = null; } }
		static string FilePath { get { return Path.Combine(folder, "prefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
					}
				return values;
			}
		}
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		/// <summary>
		/// Every set rewrites the whole file at once, unlike Unity, which writes on Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
		}
	}

	// A real HTTP GET; done when the answer is in.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		string mText, mError;
		public readonly string url;
		public WWW(string url)
		{
			this.url = url;
			request = client.GetAsync(url);
		}
		internal void Wait() { try { request.Wait(); } catch (AggregateException) { } }
		public bool isDone
		{
			get
			{
				if (!request.IsCompleted) return false;
				if (mText == null && mError == null)
				{
					if (request.IsFaulted || request.IsCanceled) mError = request.Exception != null ? request.Exception.GetBaseException().Message : "timed out";
					else if (!request.Result.IsSuccessStatusCode) mError = (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
					mText = request.IsCompletedSuccessfully ? request.Result.Content.ReadAsStringAsync().Result : string.Empty;
				}
				return true;
			}
		}
		public string text { get { return isDone ? mText : string.Empty; } }
		public string error { get { return isDone ? mError : null; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
