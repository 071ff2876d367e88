// A stand-in for the Unity engine: objects, game objects, components, transforms and coroutines,
// with only what the game and the host use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastID;
		int id = ++lastID;

		public virtual string name { get; set; }

		public int GetInstanceID () { return id; }

		// Copies original's object into the scene and hands back the copy of what was given.
		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject from = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = Copy(from);
			return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[from.components.IndexOf(original as Component)];
		}

		static GameObject Copy (GameObject from)
		{
			GameObject copy = new GameObject(from.name) { tag = from.tag, layer = from.layer };
			copy.activeSelf = from.activeSelf;
			copy.components.Clear();
			foreach (Component c in from.components)
			{
				Component n = (Component)c.MemberwiseClone();
				n.id = ++lastID;
				n.gameObject = copy;
				copy.components.Add(n);
				if (n is MonoBehaviour)
					((MonoBehaviour)n).started = false;
			}
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			foreach (Transform child in from.transform.children)
				Copy(child.gameObject).transform.parent = copy.transform;
			return copy;
		}

		public static void Destroy (Object obj)
		{
			// Only a GameObject can be passed here; a component fails the cast. Unity removes the
			// component alone.
			Engine.destroyed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad (Object obj)
		{
			((GameObject)obj).kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public bool activeSelf { get; internal set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			if (c is Transform)
			{
				components.Remove(transform);
				components.Insert(0, c);
				transform = c as Transform;
			}
			else
				components.Add(c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActiveRecursively (bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		// Calls the method on each MonoBehaviour of the object; one that returns IEnumerator runs as a coroutine.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value == null ? new object[0] : new object[] { value });
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault(g => g.activeSelf && g.name == name);
		}

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<Collider>();
			g.AddComponent<Renderer>();
			return g;
		}
	}

	public enum PrimitiveType { Sphere }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public enum Space { World }

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			// Positions here are plain world values, so a child does not move with its parent as
			// in Unity.
			set { parentTransform = value; value.children.Add(this); }
		}

		public int GetChildCount () { return children.Count; }
		public Transform GetChild (int index) { return children[index]; }

		/// <summary>
		/// relativeTo is ignored and the angles are added straight to eulerAngles.
		/// </summary>
		public void Rotate (Vector3 eulers, Space relativeTo) { eulerAngles = eulerAngles + eulers; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			return c;
		}

		public static void print (object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Runs at once to its first yield, then on in the frames after, until it ends or its object leaves.
	public sealed class Coroutine
	{
		internal bool done;
		MonoBehaviour owner;
		IEnumerator routine;
		float until;
		int frame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			Step();
		}

		internal void Resume ()
		{
			// Only leaving the scene ends a coroutine. Unity also stops it when its object is
			// deactivated.
			if (!Engine.objects.Contains(owner.gameObject))
				done = true;
			if (done || frame == Time.frameCount || Time.time < until || (routine.Current is Coroutine && !((Coroutine)routine.Current).done))
				return;
			Step();
		}

		void Step ()
		{
			frame = Time.frameCount;
			done = !routine.MoveNext();
			if (!done && routine.Current is WaitForSeconds)
				until = Time.time + ((WaitForSeconds)routine.Current).seconds;
		}
	}
}
