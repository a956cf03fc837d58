// Stands in for the Unity engine's player loop: scenes, lifecycle messages, time, invokes, coroutines and trigger physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// scenes are built by code that the host registers under the scene's name
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static double time, fixedTime, realtime;
		internal static string sceneToLoad;
		internal static List<(MonoBehaviour mb, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static List<(MonoBehaviour mb, IEnumerator routine, double at)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;

		// destroys what DontDestroyOnLoad does not keep, builds the scene, then awakens it in the order it was made
		public static void LoadScene(string name)
		{
			sceneToLoad = null;
			foreach (var go in objects.ToArray())
				if (!Root(go).kept) Destroy(go);
			Console.WriteLine("[scene] " + name);
			loading = true;
			scenes[name]();
			loading = false;
			foreach (var go in objects.ToArray()) AwakenOne(go);
		}

		static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

		static void Destroy(GameObject go)
		{
			foreach (var c in go.components)
			{
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// a frame of dt seconds of real time
		public static void Frame(float dt = 0.02f)
		{
			Input.Next();
			realtime += dt;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			Run(null);
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics();
			}
			Run("Update");
			foreach (var i in invokes.FindAll(i => i.at <= time + 1e-6))
			{
				invokes.Remove(i);
				if (!i.mb.destroyed) Call(i.mb, i.name);
			}
			var due = coroutines;
			coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
			foreach (var c in due)
				if (c.mb.destroyed || !c.mb.gameObject.activeInHierarchy) continue;
				else if (c.at > time + 1e-6) coroutines.Add(c);
				else Resume(c.mb, c.routine);
			Run("LateUpdate");
			if (sceneToLoad != null) LoadScene(sceneToLoad);
		}

		// Starts that are due, then the message, to every active and enabled script
		static void Run(string message)
		{
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy)
					{
						if (!mb.started)
						{
							mb.started = true;
							Call(mb, "Start");
						}
						if (message != null && go.activeInHierarchy) Call(mb, message);
					}
		}

		internal static void Resume(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((mb, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static void Call(Component c, string name, params object[] args)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Awaken(GameObject root)
		{
			AwakenOne(root);
			foreach (Transform child in root.transform.children.ToArray()) Awaken(child.gameObject);
		}

		static void AwakenOne(GameObject go)
		{
			if (loading) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && go.activeInHierarchy)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
		}

		// a copy of the hierarchy; references inside it point at the copy, scripts keep their public fields
		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Clone(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Awaken(copy);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(original.name) { activeSelf = original.activeSelf };
			Transform from = original.transform, to = g.transform;
			to.SetParent(parent);
			to.localPosition = from.localPosition;
			to.localEulerAngles = from.localEulerAngles;
			to.localScale = from.localScale;
			to.localRotation = from.localRotation;
			map[original] = g;
			map[from] = to;
			foreach (var c in original.components)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType());
					g.Attach(n);
					map[c] = n;
				}
			foreach (var child in from.children) Clone(child.gameObject, to, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			var engine = typeof(Engine).Assembly;
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || (t.Assembly == engine && t != typeof(MonoBehaviour)))
						f.SetValue(to, Remap(f.GetValue(from), map));
			if (to is Renderer r) r.material = new Material(r.material);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
			if (!(value is Object[] a)) return value;
			var r = (Object[])Array.CreateInstance(a.GetType().GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) r[i] = (Object)Remap(a[i], map);
			return r;
		}

		// boxes along the world axes; each pair that starts to overlap gets OnTriggerEnter once
		static void Physics()
		{
			// Only boxes count, and rotation and scale are ignored, unlike Unity, whose colliders
			// follow the full transform; no trigger flag is checked, so any box overlapping a box
			// on an object with a Rigidbody fires, where Unity also needs one of the two to be a
			// trigger.
			var boxes = new List<BoxCollider>();
			foreach (var go in objects)
				if (go.activeInHierarchy) boxes.AddRange(go.components.FindAll(c => c is BoxCollider).ConvertAll(c => (BoxCollider)c));
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (var a in boxes)
				if (a.GetComponent<Rigidbody>() != null)
					foreach (var b in boxes)
						if (b.gameObject != a.gameObject && !now.Contains((b, a)) && Overlap(a, b)) now.Add((a, b));
			var before = touching;
			touching = now;
			foreach (var (a, b) in now)
				if (!before.Contains((a, b)) && !before.Contains((b, a)))
				{
					Trigger(a, b);
					Trigger(b, a);
				}
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 d = a.transform.position + a.center - b.transform.position - b.center, s = a.size + b.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}

		static void Trigger(BoxCollider self, BoxCollider other)
		{
			if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy) self.gameObject.SendMessage("OnTriggerEnter", other);
		}
	}
}
