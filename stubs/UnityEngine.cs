// Stand-in for the Unity engine, which can't be had here: only the members that PuzzleUI.cs and
// the start call. It renders nothing; the start does the player's part and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator /(Vector2 a, float d)
		{
			return new Vector2 (a.x / d, a.y / d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public override string ToString()
		{
			return string.Format ("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red {
			get { return new Color { r = 1, a = 1 }; }
		}
	}

	public class Material { }

	public class Component
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;
		public Vector3 localPosition;
		public Vector3 position;
		public Transform parent;
	}

	public class GameObject
	{
		// The loaded scene's objects; the start empties it before it builds the scene again.
		public static List<GameObject> scene = new List<GameObject> ();

		public string name;
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component> ();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public static GameObject Find(string name)
		{
			return scene.Find (go => go.name == name);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
	}

	public class Camera : Component
	{
		public static Camera main;
		public bool enabled = true;

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			return new Vector3 (p.x / Screen.width, p.y / Screen.height, p.z);
		}

		// The UI camera's world is laid out in screen units.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return p;
		}
	}

	public class MonoBehaviour : Component
	{
		List<Tuple<IEnumerator, float>> waiting = new List<Tuple<IEnumerator, float>> ();

		// The coroutine runs to its first yield at once.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				var wait = routine.Current as WaitForSeconds;
				waiting.Add (Tuple.Create (routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		// The start calls this each frame after Update: it resumes the coroutines whose wait has passed.
		public void RunCoroutines()
		{
			var due = waiting.Where (w => w.Item2 <= Time.time).ToList ();
			waiting.RemoveAll (due.Contains);
			foreach (var w in due)
				StartCoroutine (w.Item1);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel;
		// LoadLevel and Quit only ask; the start acts on them after the frame.
		public static int? levelToLoad;
		public static bool quitting;

		public static void LoadLevel(int index)
		{
			levelToLoad = index;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit()
		{
			quitting = true;
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Time
	{
		// Moved on by the start, 1/targetFrameRate each frame.
		public static float time;
	}

	public static class Input
	{
		// The start sets a press or a release for one frame.
		public static bool buttonDown;
		public static bool buttonUp;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && buttonUp;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Mathf
	{
		public static int RoundToInt(float f)
		{
			return (int)Math.Round (f);
		}
	}
}
