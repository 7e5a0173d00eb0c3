// Stand-in for the Unity engine: 2D bodies and box colliders, with trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		internal Vector2? target;

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}

		public void MovePosition(Vector2 position) => target = position;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal (Vector2 min, Vector2 max) Box()
		{
			Vector3 s = transform.localScale, p = transform.position;
			var c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
			var half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
			return (c - half, c + half);
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		static List<BoxCollider2D> Colliders() => Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c =>
		{
			var (min, max) = c.Box();
			float dx = Math.Max(min.x - point.x, Math.Max(0, point.x - max.x));
			float dy = Math.Max(min.y - point.y, Math.Max(0, point.y - max.y));
			return dx * dx + dy * dy <= radius * radius;
		}).ToArray();

		/// <summary>Moves the bodies, then sends the messages of the overlaps that began in this step.</summary>
		internal static void Simulate(float dt)
		{
			// No gravity is applied to any body here, whereas a Unity Rigidbody2D falls by default
			// with gravity scale 1.
			foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (b.constraints == RigidbodyConstraints2D.FreezePositionX) b.velocity.x = 0;
				if (b.target.HasValue) b.position = b.target.Value;
				else if (!b.isKinematic) b.position += b.velocity * dt;
				b.target = null;
			}
			List<BoxCollider2D> all = Colliders();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			var begun = new List<(BoxCollider2D a, BoxCollider2D b)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					BoxCollider2D a = all[i], b = all[j];
					if (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>()) continue;
					Vector2 o = Overlap(a.Box(), b.Box());
					if (o.x <= 0 || o.y <= 0) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) begun.Add((a, b));
				}
			touching = now;
			// Only Enter messages are sent. Unity also sends Stay and Exit messages, which this
			// stub never does.
			foreach (var (a, b) in begun)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Message(a, "OnTriggerEnter2D", b);
					Message(b, "OnTriggerEnter2D", a);
				}
				else if (Dynamic(a) || Dynamic(b))
				{
					Bounce(a, b);
					Bounce(b, a);
					Message(a, "OnCollisionEnter2D", new Collision2D { collider = b });
					Message(b, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static Vector2 Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
			new Vector2(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y));

		static bool Dynamic(Collider2D c) => c.GetComponent<Rigidbody2D>() is Rigidbody2D r && !r.isKinematic;

		/// <summary>Reflects the body's velocity on the axis of least overlap and pushes it out.</summary>
		static void Bounce(BoxCollider2D body, BoxCollider2D other)
		{
			// Velocity is reflected at full speed, like a bounciness of 1, while Unity's default
			// material gives no bounce.
			if (!Dynamic(body)) return;
			Rigidbody2D r = body.GetComponent<Rigidbody2D>();
			var (a, b) = (body.Box(), other.Box());
			Vector2 o = Overlap(a, b);
			if (o.x <= 0 || o.y <= 0) return;
			if (o.x < o.y)
			{
				float side = a.min.x + a.max.x < b.min.x + b.max.x ? -1 : 1;
				r.velocity.x = side * Math.Abs(r.velocity.x);
				r.position += new Vector2(side * o.x, 0);
			}
			else
			{
				float side = a.min.y + a.max.y < b.min.y + b.max.y ? -1 : 1;
				r.velocity.y = side * Math.Abs(r.velocity.y);
				r.position += new Vector2(0, side * o.y);
			}
		}

		static void Message(Collider2D to, string message, object argument)
		{
			foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				Host.Send(m, message, argument);
		}
	}
}
