// Stand-in for the Unity 4 engine (UnityEngine): objects, components and behaviours, plainly, with
// only the members that the game's scripts call. Not Unity; Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// Unity's null rules: a destroyed object is == null and false.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal virtual void Kill() { destroyed = true; }
		/// <summary>
		/// The object counts as null at once, unlike Unity, which destroys it at the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object o) { if (o) o.Kill(); }

		/// <summary>
		/// Only a GameObject can be cloned here; passing a component throws. Unity copies that
		/// component's GameObject and returns the copy's component.
		/// </summary>
		public static Object Instantiate(Object original) { return ((GameObject)original).Clone(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).keep = true; }
	}

	public class ScriptableObject : Object { }

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		internal virtual Component Copy(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.started = false;
			return copy;
		}
		internal override void Kill() { base.Kill(); gameObject.components.Remove(this); }
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) { Host.StartRoutine(this, routine, null); }
		public void StartCoroutine(string method, object value)
		{
			Host.StartRoutine(this, (IEnumerator)Host.Method(this, method).Invoke(this, new[] { value }), method);
		}
		public void StopCoroutine(string method) { Host.routines.RemoveAll(r => r.owner == this && r.name == method); }
		public void Invoke(string method, float time) { StartCoroutine(Later(method, time)); }

		private IEnumerator Later(string method, float time)
		{
			yield return new WaitForSeconds(time);
			Host.Call(this, method);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes; no OnEnable or OnDisable runs, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return transform.GetComponentInChildren<T>(); }

		/// <summary>Calls the method of that name on every component that has one, private ones included.</summary>
		public void SendMessage(string method, object value = null)
		{
			// A message no component handles is silently dropped, while Unity's default logs an
			// error for the missing receiver.
			foreach (var c in components.ToArray()) Host.Call(c, method, value);
		}

		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		internal GameObject Clone()
		{
			var copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
			copy.components.Clear();
			foreach (var c in components) copy.components.Add(c.Copy(copy));
			copy.transform = copy.GetComponent<Transform>();
			foreach (var c in copy.components.ToArray()) Host.Awake(c);
			return copy;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (var t in transform.children.ToArray()) t.gameObject.Kill();
			transform.parent = null;
			foreach (var c in components) c.destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Transform : Component
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent
		{
			get { return _parent; }
			set { if (_parent != null) _parent.children.Remove(this); _parent = value; if (value != null) value.children.Add(this); }
		}
		public Vector3 position
		{
			// Parent scale and rotation are ignored: the world position is just the sum of local
			// positions, unlike Unity.
			get { return (_parent == null ? Vector3.zero : _parent.position) + localPosition; }
			set { localPosition = value - (_parent == null ? Vector3.zero : _parent.position); }
		}
		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

		internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Tree())); }

		internal override Component Copy(GameObject owner)
		{
			var copy = (Transform)base.Copy(owner);
			copy._parent = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}
}
