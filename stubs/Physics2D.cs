// Stand-in for Unity's 2D physics (Box2D): bodies, box and circle colliders as axis-aligned boxes,
// gravity, trigger/collision enter/stay/exit messages and solid contacts that stop a dynamic body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two of Unity's members are here, with the same numbers Unity gives them; the
	/// position-freezing members are absent.
	/// </summary>
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	public sealed class Rigidbody2D : Component
	{
		internal Vector2 force;
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		// Linear damping: velocity *= 1 / (1 + drag * step) after forces, as Box2D does.
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		// A force acts over the next physics step: velocity += force / mass * fixedDeltaTime.
		public void AddForce(Vector2 force) { this.force += force; }
		// No rotation is simulated.
		public void AddTorque(float torque) { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal virtual Vector2 Extents(Vector3 scale) { return Vector2.zero; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		/// <summary>
		/// The box always sits centred on the transform and never turns, unlike Unity's
		/// BoxCollider2D, which has an offset and rotates with its object.
		/// </summary>
		internal override Vector2 Extents(Vector3 s) { return new Vector2(Math.Abs(s.x) * size.x / 2, Math.Abs(s.y) * size.y / 2); }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 Extents(Vector3 s) { float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; }
		// The other body's object when it has one, else the other collider's, as in Unity.
		public GameObject gameObject { get { var rb = collider.attachedRigidbody; return rb != null ? rb.gameObject : collider.gameObject; } }
	}

	public static class Physics2D
	{
		const float Skin = 0.01f;
		/// <summary>
		/// Unity's default value, but read-only here, whereas Unity lets a script set the gravity.
		/// </summary>
		public static Vector2 gravity { get; } = new Vector2(0, -9.81f);
		static readonly bool[,] ignored = new bool[32, 32];
		internal static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		class Box { public Collider2D c; public Rigidbody2D rb; public Vector2 center, half, moved; }

		internal static void Step(float dt)
		{
			var moved = new Dictionary<Rigidbody2D, Vector2>();
			var boxes = new List<Box>();
			foreach (var go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (c is Rigidbody2D rb)
					{
						if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
						rb.force = Vector2.zero;
						rb.velocity *= 1f / (1f + dt * rb.drag);
						Vector2 d = rb.velocity * dt;
						rb.transform.position += (Vector3)d;
						moved[rb] = d;
					}
				}
			}
			foreach (var go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components)
					if (c is Collider2D col && col.enabled)
					{
						var rb = col.attachedRigidbody;
						boxes.Add(new Box { c = col, rb = rb, center = col.transform.position, half = col.Extents(col.transform.lossyScale), moved = rb != null && moved.TryGetValue(rb, out var m) ? m : Vector2.zero });
					}
			}
			boxes.Sort((p, q) => (p.center.x - p.half.x).CompareTo(q.center.x - q.half.x));

			var now = new Dictionary<Pair, bool>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Box A = boxes[i];
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Box B = boxes[j];
					if (B.center.x - B.half.x > A.center.x + A.half.x + Skin) break;
					if (A.rb == null && B.rb == null || ReferenceEquals(A.rb, B.rb)) continue;
					if (ignored[A.c.gameObject.layer, B.c.gameObject.layer]) continue;
					float ox = A.half.x + B.half.x - Math.Abs(A.center.x - B.center.x);
					float oy = A.half.y + B.half.y - Math.Abs(A.center.y - B.center.y);
					if (ox < -Skin || oy < -Skin) continue;
					bool trigger = A.c.isTrigger || B.c.isTrigger;
					bool dynA = A.rb != null && !A.rb.isKinematic, dynB = B.rb != null && !B.rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					now[new Pair { a = A.c, b = B.c }] = trigger;
					if (!trigger && ox > 0 && oy > 0) Separate(A, B, dynA, dynB, ox, oy);
				}
			}

			var before = contacts;
			contacts = now;
			foreach (var p in before)
				if (!now.ContainsKey(p.Key)) Notify(p.Key, p.Value, "Exit");
			foreach (var p in now)
				Notify(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			// The messages see the velocity the body came in with; its motion into the other stops after them.
			foreach (var s in stops)
			{
				Vector2 v = s.rb.velocity;
				if (s.alongY && v.y * s.by < 0) v.y = 0;
				if (!s.alongY && v.x * s.by < 0) v.x = 0;
				s.rb.velocity = v;
			}
			stops.Clear();
		}

		// Push the dynamic body (or both, half each) out along the axis it came in by, the smaller
		// overlap when that is unclear; its motion into the other stops once the messages are sent.
		static void Separate(Box A, Box B, bool dynA, bool dynB, float ox, float oy)
		{
			Vector2 rel = A.moved - B.moved;
			float pox = A.half.x + B.half.x - Math.Abs(A.center.x - B.center.x - rel.x);
			float poy = A.half.y + B.half.y - Math.Abs(A.center.y - B.center.y - rel.y);
			bool alongY = poy <= Skin || pox > Skin && oy < ox;
			float dir = alongY ? Math.Sign(A.center.y - B.center.y) : Math.Sign(A.center.x - B.center.x);
			if (dir == 0) dir = 1;
			float depth = alongY ? oy : ox, share = dynA && dynB ? 0.5f : 1f;
			if (dynA) Push(A.rb, alongY, dir * depth * share);
			if (dynB) Push(B.rb, alongY, -dir * depth * share);
		}
		static readonly List<(Rigidbody2D rb, bool alongY, float by)> stops = new List<(Rigidbody2D, bool, float)>();
		static void Push(Rigidbody2D rb, bool alongY, float by)
		{
			Vector3 p = rb.transform.position;
			if (alongY) p.y += by;
			else p.x += by;
			rb.transform.position = p;
			stops.Add((rb, alongY, by));
		}

		static void Notify(Pair p, bool trigger, string phase)
		{
			Deliver(p.a, p.b, trigger, phase);
			Deliver(p.b, p.a, trigger, phase);
		}
		// To the enabled scripts of the collider's object and of its body's object (a plain stand-in:
		// Unity would also tell disabled ones).
		static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self.gameObject.destroyed) return;
			var rb = self.attachedRigidbody;
			var targets = new List<GameObject> { self.gameObject };
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled) continue;
					if (trigger) Engine.Send(mb, "OnTrigger" + phase + "2D", other);
					else Engine.Send(mb, "OnCollision" + phase + "2D", new Collision2D(other));
				}
			}
		}
	}
}
