// Stand-in for Unity's colliders and Rigidbody (not Unity's code): no physics is simulated; each fixed step, colliders
// whose bounds meet (one of them with a Rigidbody) send OnTriggerEnter/Exit, or OnCollisionEnter/Exit when neither is a trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 LocalSize => Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// World axis-aligned bounds of the (rotated, scaled) local box.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
			var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize => size;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;   // 0: x, 1: y, 2: z

		/// <summary>
		/// Contacts test this box, so a capsule counts as its whole bounding box, corners included,
		/// where Unity's rounded capsule would not touch.
		/// </summary>
		internal override Vector3 LocalSize => new Vector3(Side(0), Side(1), Side(2));
		float Side(int axis) => axis == direction ? Math.Max(height, 2f * radius) : 2f * radius;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	internal static class PhysicsWorld
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

		internal static void Simulate()
		{
			var colliders = new List<(Collider collider, Rigidbody body, Vector3 min, Vector3 max)>();
			foreach (GameObject go in World.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider collider && collider.enabled)
						{
							collider.Bounds(out Vector3 min, out Vector3 max);
							colliders.Add((collider, collider.attachedRigidbody, min, max));
						}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var a = colliders[i];
					var b = colliders[j];
					// isKinematic is never read, so two kinematic bodies that meet get OnCollision
					// messages here, which Unity does not send between kinematic bodies.
					if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body) || !Meet(a.min, a.max, b.min, b.max))
						continue;
					var pair = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
					now.Add(pair);
					// No Stay messages are sent while a pair keeps meeting, unlike Unity's
					// OnTriggerStay and OnCollisionStay.
					if (!touching.Remove(pair))
						Contact(pair, "Enter");
				}
			foreach (var pair in touching)
				if (pair.Item1 && pair.Item2)
					Contact(pair, "Exit");
			touching = now;
		}

		static bool Meet(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
			aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;

		static void Contact((Collider a, Collider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			Tell(pair.a, pair.b, trigger, phase);
			Tell(pair.b, pair.a, trigger, phase);
		}

		// The message goes to the collider's object and, if elsewhere, to its Rigidbody's object (disabled scripts too).
		static void Tell(Collider self, Collider other, bool trigger, string phase)
		{
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			object arg = trigger ? other : new Collision { collider = other };
			Rigidbody body = self.attachedRigidbody;
			foreach (GameObject go in new[] { self.gameObject, body != null && body.gameObject != self.gameObject ? body.gameObject : null })
				if (go != null)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed)
							World.Send(b, message, arg);
		}
	}
}
