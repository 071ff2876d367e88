// A stand-in for the Unity engine: the frame loop, level loads, time, input, screen, randomness and the log.
// Engine holds the little that only the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host calls Frame each tick, which runs Awake, Start, physics, Update, coroutines and
	/// OnGUI in turn, then drops destroyed objects and loads any level asked for.
	/// </summary>
	public static class Engine
	{
		public static Action[] levels; //the scene builders, by level index
		public static bool quit; //Application.Quit was asked
		public static string[] layers = new string[0];
		public static readonly List<GameObject> objects = new List<GameObject>(); //the loaded scene
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static int levelToLoad = -1;

		// Makes an object outside the scene, to be copied by Instantiate.
		public static GameObject Prefab (string name)
		{
			GameObject g = new GameObject(name);
			objects.Remove(g);
			return g;
		}

		public static void Load (int level)
		{
			objects.RemoveAll(g => !g.kept);
			Application.loadedLevel = level;
			levels[level]();
		}

		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;

			List<MonoBehaviour> starting = Behaviours().Where(b => !b.started).ToList();
			foreach (MonoBehaviour b in starting)
				Call(b, "Awake");
			foreach (MonoBehaviour b in starting)
			{
				b.started = true;
				Call(b, "Start");
			}

			Physics.Step(deltaTime);

			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled)
					Call(b, "Update");

			foreach (Coroutine c in coroutines.ToList())
				c.Resume();
			coroutines.RemoveAll(c => c.done);

			// OnGUI runs once a frame here, while Unity calls it once per GUI event.
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled)
					Call(b, "OnGUI");

			objects.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			Input.wasHeld = Input.mouseHeld;
			if (levelToLoad >= 0)
			{
				int level = levelToLoad;
				levelToLoad = -1;
				Load(level);
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Call (MonoBehaviour b, string name, object[] args = null)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null && m.Invoke(b, args) is IEnumerator routine)
				b.StartCoroutine(routine);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition; //set by the host
		public static bool mouseHeld; //button 0, set by the host
		public static Touch[] touches = new Touch[0]; //this frame's, set by the host
		internal static bool wasHeld;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }

		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseHeld && !wasHeld; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && !mouseHeld && wasHeld; }
	}

	public static class GUI
	{
		public static bool Button (Rect position, string text)
		{
			// True on the press inside the rect, and nothing is drawn; Unity fires on release.
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public static class Screen
	{
		public static int width = 480, height = 320; //set by the host
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel (int index) { Engine.levelToLoad = index; }

		public static void Quit () { Engine.quit = true; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0 unless InitState is called, so runs repeat; Unity seeds randomly.
		/// </summary>
		static System.Random generator = new System.Random(0);

		public static void InitState (int seed) { generator = new System.Random(seed); }

		public static int Range (int min, int max) { return generator.Next(min, max); }

		/// <summary>
		/// Never returns max, which Unity's float Range can.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class LayerMask
	{
		public static int NameToLayer (string layerName) { return Array.IndexOf(Engine.layers, layerName); }
	}
}
