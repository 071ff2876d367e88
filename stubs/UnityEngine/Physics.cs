// A stand-in for the Unity engine: colliders, rigidbodies, trigger messages, the orthographic camera and raycasts,
// with only what the game and the host use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects (Bounds other)
		{
			for (int k = 0; k < 3; k++)
				if (min[k] >= other.max[k] || other.min[k] >= max[k])
					return false;
			return true;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>
		/// Rotation is ignored here, unlike Unity's bounds.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;

		/// <summary>
		/// ForceMode is ignored and the force is added straight to velocity, as for mass 1. Unity
		/// divides an impulse by the body's mass.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) { velocity = velocity + force; }
		public void AddTorque (Vector3 torque, ForceMode mode) { angularVelocity = angularVelocity + torque; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.activeSelf && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			float half = Screen.height / 2f;
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) / half * orthographicSize, (position.y - half) / half * orthographicSize, 0);
			return new Ray(transform.position + offset, Vector3.forward);
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders ()
		{
			return Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
		}

		// The nearest active collider whose box the ray meets within maxDistance (slab test).
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				Bounds box = c.bounds;
				float near = 0, far = maxDistance;
				for (int k = 0; k < 3; k++)
				{
					float o = ray.origin[k], d = ray.direction[k], lo = box.min[k], hi = box.max[k];
					if (d == 0)
					{
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
					far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
				}
				if (near <= far && near < best)
				{
					best = near;
					hitInfo.point = ray.origin + ray.direction * near;
				}
			}
			return best != float.MaxValue;
		}

		// Moves the rigidbodies, then sends OnTriggerEnter to both objects of each pair of active colliders that
		// has just begun to overlap, one of them a trigger and one of the two objects with a Rigidbody.
		internal static void Step (float deltaTime)
		{
			foreach (Rigidbody body in Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
			{
				if (body.useGravity)
					body.velocity.y -= 9.81f * deltaTime;
				body.transform.position = body.transform.position + body.velocity * deltaTime;
			}

			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Only OnTriggerEnter is sent and solid colliders pass through each other.
					// Unity also sends OnTriggerStay and OnTriggerExit and makes solid bodies
					// collide.
					if (!a.gameObject.activeSelf || !b.gameObject.activeSelf || !(a.isTrigger || b.isTrigger)
						|| (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !a.bounds.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
				}
			touching = now;
		}
	}
}
