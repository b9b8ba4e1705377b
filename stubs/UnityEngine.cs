// Stand-in for the Unity engine: only the members the scripts in src/ call, plus the frame loop,
// input and screen size that a host (example/ or the tests) sets. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// Record equality compares floats exactly; Unity's == on Vector2, Vector3 and Color allows a
	/// tiny tolerance.
	/// </summary>
	public record struct Vector2 (float x, float y);
	public record struct Vector3 (float x, float y, float z);
	public record struct Rect (float x, float y, float width, float height);

	public record struct Color (float r, float g, float b, float a)
	{
		public static Color green => new Color (0, 1, 0, 1);
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Mathf
	{
		public static int RoundToInt (float f) => (int)Math.Round (f);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Screen
	{
		public static int width, height;
	}

	/// <summary>Set by the host for one frame; the loop clears it after the frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static KeyCode keyUp;
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKeyUp (KeyCode key) => key == keyUp;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void Save () { }
	}

	/// <summary>Prints what was asked and keeps it for the host; no scene is loaded.</summary>
	public static class Application
	{
		public static string openedURL;
		public static bool hasQuit;
		public static int loadedLevel;

		public static void OpenURL (string url) => Debug.Log ("OpenURL " + (openedURL = url));
		public static void Quit ()
		{
			hasQuit = true;
			Debug.Log ("Quit");
		}
		public static void LoadLevel (int index) => Debug.Log ("LoadLevel " + (loadedLevel = index));
	}

	public class Object
	{
		internal bool destroyed;
		public static void DestroyImmediate (Object obj) => obj.Destroy ();
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { }
		internal virtual void Destroy () => destroyed = true;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		private bool active = true;
		public string name;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public static GameObject Find (string name) => all.Find (g => g.name == name && g.activeInHierarchy);
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Awake and OnEnable wait for the next Host.Frame in this stub; in Unity, adding a script
		/// to an active object runs both before AddComponent returns.
		/// </summary>
		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		internal override void Destroy ()
		{
			base.Destroy ();
			all.Remove (this);
			foreach (Transform child in transform.children.ToList ())
			{
				child.gameObject.Destroy ();
			}
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal override void Destroy ()
		{
			base.Destroy ();
			gameObject.components.Remove (this);
		}
	}

	/// <summary>position is in viewport units, 0..1 from the bottom left of the screen.</summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		private Transform parentTransform;
		public Vector3 position;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform GetChild (int index) => children[index];

		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			for (int i = 0; found == null && i < children.Count; i++)
			{
				found = children[i].GetComponentInChildren<T> ();
			}
			return found;
		}
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Color color;

		public Rect GetScreenRect () => new Rect (transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);

		public bool HitTest (Vector2 screenPosition)
		{
			Rect rect = GetScreenRect ();
			return screenPosition.x >= rect.x && screenPosition.x < rect.x + rect.width && screenPosition.y >= rect.y && screenPosition.y < rect.y + rect.height;
		}
	}

	public class GUIText : Component
	{
		public string text;
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		public static void print (object message) => Debug.Log (message);
	}

	/// <summary>The engine's part: the frame loop that runs the scripts, and a clean scene for each test.</summary>
	public static class Host
	{
		internal static List<Action> nextFrame = new List<Action> ();

		public static void Frame ()
		{
			List<Action> due = nextFrame;
			nextFrame = new List<Action> ();
			due.ForEach (action => action ());
			foreach (MonoBehaviour behaviour in Active (b => !b.awake))
			{
				behaviour.awake = true;
				Call (behaviour, "Awake");
				// OnEnable runs only this once; Unity also calls it each time a disabled object
				// becomes active again, and calls OnDisable, which this loop never does.
				Call (behaviour, "OnEnable");
			}
			foreach (MonoBehaviour behaviour in Active (b => b.awake && !b.started))
			{
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Active (b => b.started))
			{
				Call (behaviour, "Update");
			}
			foreach (MonoBehaviour behaviour in Active (b => b.started))
			{
				Call (behaviour, "LateUpdate");
			}
			Input.touches = new Touch[0];
			Input.keyUp = KeyCode.None;
		}

		static List<MonoBehaviour> Active (Func<MonoBehaviour, bool> which) =>
			GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (which).ToList ();

		// Lifecycle methods are private in the scripts, so they are found by name, as the engine does.
		static void Call (MonoBehaviour behaviour, string method)
		{
			if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		public static void Reset ()
		{
			GameObject.all.Clear ();
			nextFrame.Clear ();
			PlayerPrefs.ints.Clear ();
			Application.openedURL = null;
			Application.hasQuit = false;
			Application.loadedLevel = 0;
			UnityEngine.Monetization.Monetization.Reset ();
			GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd ();
		}
	}
}
