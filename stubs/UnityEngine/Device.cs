// Stands in for the Unity engine: time, touch input, screen, the phone, saved prefs, the log and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float realtimeSinceStartup => (float)Engine.realtime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// one finger, which the host puts down at a screen point, moves, and lifts (null)
	public static class Input
	{
		public static Vector2? finger;
		static Vector2? last;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;
		/// <summary>
		/// Always zero, and the button never reports down, unlike Unity, which reports the mouse.
		/// </summary>
		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetMouseButtonDown(int button) => false;

		internal static void Next()
		{
			var phase = finger == null ? TouchPhase.Ended : last == null ? TouchPhase.Began : Equals(finger, last) ? TouchPhase.Stationary : TouchPhase.Moved;
			touches = finger == null && last == null ? new Touch[0] : new[] { new Touch { position = (finger ?? last).Value, phase = phase } };
			last = finger;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, unlike Unity, which reports the real display.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public enum RuntimePlatform { OSXEditor, Android }

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Always Android, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void Quit() => Engine.quit = true;
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("[vibrate]");
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	// ints by key, kept in a file when the host names one
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		static string path;

		public static string file
		{
			set
			{
				path = value;
				prefs.Clear();
				if (File.Exists(path))
					foreach (var kv in File.ReadAllLines(path).Select(l => l.Split('=')))
						prefs[kv[0]] = int.Parse(kv[1]);
			}
		}

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? v : 0;

		public static void SetInt(string key, int value)
		{
			// Each change is written to the file at once, where Unity writes prefs to disk on Save
			// or on quit.
			prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		static void Save()
		{
			if (path != null) File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// a Java class stands for the C# class of the same full name in this assembly
	public class AndroidJavaObject : IDisposable
	{
		readonly object obj;
		readonly Type type;

		internal AndroidJavaObject(object obj, Type type)
		{
			this.obj = obj;
			this.type = type;
		}

		public T GetStatic<T>(string fieldName)
		{
			var v = type.GetField(fieldName).GetValue(null);
			return (T)(typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(v, v.GetType()) : v);
		}

		public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
		public T Call<T>(string methodName, params object[] args) => (T)type.GetMethod(methodName).Invoke(obj, args);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, Type.GetType(className) ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + className)) { }
	}
}
