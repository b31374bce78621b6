// Stand-in for the engine: time, input, screen, application, player prefs, GUI elements and IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public const float frameTime = 1f / 60f;
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		internal static float levelStart;
		public static float timeSinceLevelLoad => time - levelStart;

		internal static void Advance()
		{
			// Each frame advances by a fixed sixtieth of a second, scaled by timeScale, whatever
			// the real time taken, unlike Unity, which measures each frame's real duration.
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameTime;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly List<Touch> fingers = new List<Touch>();
		internal static readonly HashSet<int> releasing = new HashSet<int>();
		static Touch[] current = new Touch[0];
		static bool mouseUp;

		public static Touch[] touches => current;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		public static bool GetKey(string name) => GetKey(Host.Key(name));

		/// <summary>
		/// Only "Horizontal" gives a value here, and it jumps straight to -1, 0 or 1 from the arrow
		/// and A/D keys, unlike Unity, which eases keyboard axes toward their target over time.
		/// </summary>
		public static float GetAxis(string axis) => axis != "Horizontal" ? 0f
			: (GetKey("right") || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey("left") || GetKey(KeyCode.A) ? 1f : 0f);

		internal static void BeginFrame()
		{
			current = fingers.ToArray();
			mouseUp = current.Any(t => t.phase == TouchPhase.Ended);
		}

		internal static void EndFrame()
		{
			down.Clear();
			fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < fingers.Count; i++) {
				Touch t = fingers[i];
				t.phase = releasing.Remove(t.fingerId) ? TouchPhase.Ended : TouchPhase.Stationary;
				fingers[i] = t;
			}
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		public static float dpi;
	}

	public static class Application
	{
		public static bool runInBackground;
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name) => Scene.pendingLevel = name;
		public static void LoadLevel(int index) => Scene.pendingLevel = Host.scenes[index].Item1;
		public static void Quit() => Host.quit = true;
		public static void OpenURL(string url) => Host.Print("OpenURL: " + url);
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static string GetString(string key) => GetString(key, string.Empty);
		public static string GetString(string key, string fallback) => values.TryGetValue(key, out object v) && v is string s ? s : fallback;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;

		public static void Save()
		{
			if (file == null) return;
			var rows = values.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "int" : "string", p.Value.ToString() });
			File.WriteAllText(file, JsonSerializer.Serialize(rows));
		}

		internal static void Open(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
				values[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1]) : p.Value[1];
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to, Color color) { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "stand-in-device";
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPoint) => GetScreenRect().Contains(screenPoint);
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin;
		internal static readonly List<string> clicks = new List<string>(), typed = new List<string>();
		internal static List<string> drawn = new List<string>(), last = new List<string>();
		internal static bool clicked;

		public static void Label(Rect position, string text) => drawn.Add(text);

		/// <summary>
		/// Returns true only when the host has queued this caption, ignoring the rectangle and the
		/// mouse, unlike Unity, which tests the pointer against the position.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			if (!clicks.Contains(text)) return false;
			clicks.Remove(text);
			clicked = true;
			return true;
		}

		public static string TextField(Rect position, string text)
		{
			if (typed.Count > 0) {
				text = typed[0];
				typed.RemoveAt(0);
			}
			drawn.Add("<" + text + ">");
			return text;
		}

		internal static void BeginFrame() => drawn = new List<string>();

		internal static void EndFrame()
		{
			last = drawn;
			clicks.Clear();
		}
	}
}
