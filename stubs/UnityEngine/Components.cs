// Stands in for the Unity engine: camera, renderers, art, audio, particles, physics bodies and the UI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;

		/// <summary>
		/// Takes the first active object that holds a Camera, with no tag check, unlike Unity,
		/// which looks for the camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Find(g => g.activeInHierarchy && g.GetComponent<Camera>() != null)?.GetComponent<Camera>();

		// a screen point at p.z in front of the camera, through its field of view and the screen's aspect
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = p.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			// Ignores the camera's rotation, unlike Unity, which maps through the camera's full
			// transform.
			return transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2 * h * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 2 * h, p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A plain shared field, unlike Unity, where reading material gives a per-renderer copy.
		/// </summary>
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		double until;
		public bool isPlaying => Engine.realtime < until;

		public void PlayOneShot(AudioClip clip)
		{
			until = Engine.realtime + clip.length;
			Console.WriteLine("[sound] " + clip.name);
		}

		public void Stop() => until = 0;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }
	}

	public class Rigidbody : Component { }

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) => listeners.Add(call);
			public void Invoke() => listeners.ForEach(call => call());
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// as in Unity, the load happens at the end of the frame
		public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
	}
}
