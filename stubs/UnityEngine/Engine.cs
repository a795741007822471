// Stand-in for the Unity 4 engine (UnityEngine): values, input, time, sound, prefs, resources,
// downloads and the Android bridge, plainly, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion { }

	public struct Bounds { public Vector3 size; }

	public class Collider2D : Component { public virtual Bounds bounds { get { return new Bounds(); } } }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public override Bounds bounds { get { return new Bounds { size = size }; } }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { t = Math.Max(0, Math.Min(1, t)); return a + (b - a) * t; }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, written on Save and when the host quits.</summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs;

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = File.Exists(FileName)
						? File.ReadAllLines(FileName).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		/// <summary>
		/// Values are kept as text, so GetInt on a key set by SetString throws unless the text is a
		/// number. Unity keeps each value's type and returns the default instead.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { string v; return Prefs.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "") { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void Save() { File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value)); }
		internal static void Forget() { prefs = null; }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/30 s here, unlike Unity, where deltaTime is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Host.FrameTime; } }
		public static float realtimeSinceStartup { get { return Host.time; } }
	}

	public enum TouchPhase { Began }

	public enum KeyCode { None, Escape }

	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input
	{
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return Host.key == key; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only the isPlaying flag changes and no sound is played, unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Texture : Object { }

	public class GUITexture : Component { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		/// <summary>A text file shipped under Resources/ beside the program, or null.</summary>
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>A download; here only file:// URLs of this machine, read at once.</summary>
	public class WWW
	{
		/// <summary>
		/// Always finished, since the file is read in the constructor. In Unity a download stays
		/// unfinished for some frames.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }

		public WWW(string url)
		{
			try { File.ReadAllBytes(new Uri(url).LocalPath); }
			catch (Exception e) { error = e.Message; }
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
	}

	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Dispose() { }
		public override string ToString() { return className; }
	}

	/// <summary>Bound by its Java name to the stand-in class of the same full name (namespace = package).</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		private readonly Type type;
		public AndroidJavaClass(string className) : base(className) { type = typeof(AndroidJavaClass).Assembly.GetType(className, true); }
		public void CallStatic(string method, params object[] args) { type.GetMethod(method).Invoke(null, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)type.GetMethod(method).Invoke(null, args); }
		public T GetStatic<T>(string field) { return (T)type.GetField(field).GetValue(null); }
	}
}
