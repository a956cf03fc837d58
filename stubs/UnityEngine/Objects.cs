// Stands in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// as in Unity, a destroyed object equals null
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Dead(a) && Dead(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);

		/// <summary>
		/// Only a GameObject is accepted, and a component fails the cast, unlike Unity, which keeps
		/// the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public static GameObject Find(string path)
		{
			var names = path.Split('/');
			return Engine.objects.Find(g => {
				if (!g.activeInHierarchy) return false;
				var t = g.transform;
				for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
					if (t == null || t.name != names[i]) return false;
				return true;
			});
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent, unlike Unity; turning an object on only awakens
			// scripts not yet awoken.
			activeSelf = value;
			if (value) Engine.Awaken(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t) return t;
			return default;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Attach(c);
			Engine.Awaken(this);
			return c;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		// this object and its active children, as Unity's default
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			foreach (var c in gameObject.components)
				if (c is T t) list.Add(t);
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) list.AddRange(child.GetComponentsInChildren<T>());
			return list.ToArray();
		}
	}

	public enum Space { World, Self }

	// positions add up along the parent chain; rotation and scale are kept, not applied
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

		public void SetParent(Transform p)
		{
			var world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			position = world;
		}

		public Transform FindChild(string path)
		{
			var t = this;
			foreach (var n in path.Split('/'))
				if ((t = t.children.Find(c => c.name == n)) == null) return null;
			return t;
		}

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		/// <summary>
		/// The space argument is ignored and the step is added to localPosition, unlike Unity,
		/// which moves along the object's own rotated axes for Space.Self and along world axes for
		/// Space.World.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => localPosition += translation;

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing, unlike Unity, which gives a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

		public static void print(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
