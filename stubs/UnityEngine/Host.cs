// Stand-in for the host's part of the Unity engine: what Unity itself does around the scripts, for
// the start and the tests. Levels are built by registered builders; a frame runs the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		private static readonly Queue<Action> messages = new Queue<Action>();
		private static List<Component> waking;
		private static string pendingLevel;
		private static int frame;
		internal static float time;
		internal static Touch[] touches = new Touch[0];
		internal static KeyCode key;

		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public int frame; public float until; public WWW www; }

		/// <summary>The objects of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>The builder makes the level's objects and sets their serialized fields, as a scene would.</summary>
		public static void Register(string level, Action builder) { levels[level] = builder; }

		/// <summary>A touch that begins at this point, for the next frame.</summary>
		public static void Touch(float x, float y) { touches = new[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } }; }

		/// <summary>A key pressed in the next frame.</summary>
		public static void Key(KeyCode pressed) { key = pressed; }

		/// <summary>The player quits: the prefs are written, and read again on the next use.</summary>
		public static void Quit() { PlayerPrefs.Save(); PlayerPrefs.Forget(); }

		internal static void Post(Action message) { messages.Enqueue(message); }
		internal static void LoadLevel(string name) { pendingLevel = name; }

		public static void Frame()
		{
			if (pendingLevel != null) Load();
			while (messages.Count > 0) Safe(messages.Dequeue());
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in live.Where(Alive).ToList())
			{
				if (!b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (var b in live.Where(Alive).ToList()) Call(b, "Update");
			routines.RemoveAll(r => !Alive(r.owner));
			foreach (var r in routines.ToList())
			{
				if (routines.Contains(r) && r.frame < frame && time >= r.until && (r.www == null || r.www.isDone)) Step(r);
			}
			foreach (var b in live.Where(Alive).ToList()) Call(b, "LateUpdate");
			frame++;
			time += FrameTime;
			touches = new Touch[0];
			key = KeyCode.None;
		}

		private static bool Alive(MonoBehaviour b) { return b && b.gameObject.activeInHierarchy; }

		private static void Load()
		{
			var name = pendingLevel;
			pendingLevel = null;
			foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Object.Destroy(o);
			Action builder;
			if (!levels.TryGetValue(name, out builder))
			{
				Debug.Log("Level '" + name + "' is not part of this build");
				return;
			}
			// Unity sets every serialized field before any Awake: Awake waits until the level is built.
			waking = new List<Component>();
			builder();
			var woken = waking;
			waking = null;
			foreach (var c in woken) Call(c, "Awake");
		}

		internal static void Awake(Component c)
		{
			if (waking != null) waking.Add(c);
			else Call(c, "Awake");
		}

		internal static MethodInfo Method(object target, string method)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal static void Call(Component target, string method, object value = null)
		{
			var m = Method(target, method);
			if (m != null) Safe(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }));
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Step(r);
		}

		private static void Step(Routine r)
		{
			bool more = false;
			Safe(() => more = r.body.MoveNext());
			if (!more) { routines.Remove(r); return; }
			var wait = r.body.Current as WaitForSeconds;
			r.frame = frame;
			r.until = wait == null ? 0 : time + wait.seconds;
			r.www = r.body.Current as WWW;
		}

		// As Unity does, an exception in a script is logged and the frame goes on.
		private static void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.Log((e as TargetInvocationException)?.InnerException ?? e); }
		}
	}
}
