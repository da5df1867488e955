// Stand-in for UnityEngine's static services (Time, Screen, Input, Application, GUI, Event,
// RenderSettings, Resources, PlayerPrefs, Debug): the members the game's scripts call, with state
// that Host advances each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Each frame is 1/60 s of simulated real time, scaled by timeScale.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum KeyCode { Escape }

	/// <summary>mousePosition has Unity's bottom-left origin.</summary>
	public static class Input
	{
		internal static bool held, down;
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Host.pendingLoad != null; } }

		/// <summary>Loads a registered scene at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			if (Host.scenes.ContainsKey(name))
				Host.pendingLoad = name;
			else
				Host.Print("error", "Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Quit() { Host.quitRequested = true; }
	}

	public enum EventType { Layout, MouseUp, Repaint }

	public class Event
	{
		public EventType type;
		public static Event current { get; internal set; }
	}

	/// <summary>
	/// Immediate mode: OnGUI runs each frame for Layout, then Repaint (whose calls Host keeps); a click
	/// adds a MouseUp pass between them, in which the first enabled Button holding the click returns true.
	/// </summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static bool enabled = true;
		internal static Vector2? click;

		static void Log(string kind, Rect rect, object content)
		{
			if (Event.current.type == EventType.Repaint)
				Host.gui.Add(new Host.GuiCall { kind = kind, rect = rect, content = content is Object o ? o.name : "\"" + content + "\"", enabled = enabled });
		}

		public static void Box(Rect rect, string text) { Log("Box", rect, text); }
		public static void Box(Rect rect, Texture image) { Log("Box", rect, image); }
		public static void Label(Rect rect, string text) { Log("Label", rect, text); }
		public static void Label(Rect rect, string text, GUIStyle style) { Log("Label", rect, text); }
		public static void Label(Rect rect, Texture image) { Log("Label", rect, image); }
		public static void DrawTexture(Rect rect, Texture image) { Log("DrawTexture", rect, image); }

		public static bool Button(Rect rect, string text)
		{
			Log("Button", rect, text);
			if (Event.current.type != EventType.MouseUp || !enabled || click == null || !rect.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.gray;
	}

	public static class Resources
	{
		/// <summary>Missing art: a blank placeholder texture of that name.</summary>
		public static Object Load(string path) { return new Texture2D { name = path }; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("log", message); }
	}
}
