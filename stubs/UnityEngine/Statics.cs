// Stand-in for the Unity 4 engine's static services: time, input, picking, PlayerPrefs (in memory),
// level loading, logging, GUI drawing (nothing is drawn) and WWW downloads.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
		public static float Round(float f) { return (float)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>A level loads at the end of the frame, through the host's scene builder.</summary>
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Engine.levels.IndexOf(loadedLevelName); } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Engine.levels[index]); }
		public static void LoadLevelAsync(string levelName) { LoadLevel(levelName); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	/// <summary>What the host fed for this frame: a key press, a click at a screen point, touches.</summary>
	public static class Input
	{
		internal static KeyCode? key;
		internal static Vector3? click;
		internal static Touch[] touches = new Touch[0];

		internal static void Clear()
		{
			key = null;
			click = null;
			touches = new Touch[0];
		}

		public static bool GetKeyDown(KeyCode k) { return key == k; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && click != null; }
		public static Vector3 mousePosition { get { return click ?? Vector3.zero; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Physics
	{
		/// <summary>The nearest active collider, a unit cube around its object, along a ray that looks along +z.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				Vector3 p = c.transform.position - ray.origin;
				float d = Math.Max(p.z - 0.5f, 0);
				if (Math.Abs(p.x) <= 0.5f && Math.Abs(p.y) <= 0.5f && p.z + 0.5f >= 0 && d <= distance)
				{
					distance = d;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public enum EventType { Layout, Repaint }

	/// <summary>The GUI event that OnGUI is handling: each frame has a layout event, then a repaint.</summary>
	public class Event
	{
		public static readonly Event current = new Event();
		public EventType type;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	/// <summary>Downloads with HttpClient, so HttpClient.DefaultProxy applies.</summary>
	public class WWW
	{
		readonly Task<byte[]> download;
		public WWW(string url) { download = new HttpClient().GetByteArrayAsync(url); }
		public bool isDone { get { return download.IsCompleted; } }
		public Texture2D texture { get { return new Texture2D(download.Result); } }
	}
}
