// Stand-in for Unity's 2D physics (UnityEngine): bodies that fall and stand on boxes, trigger messages
// and raycasts, with BoxCollider2D boxes only (no rotation, no offset).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public Vector2 velocity;
		internal Vector3? target;

		// Mass 1: the force acts for one step.
		public void AddForce(Vector2 force) => velocity += force * 0.02f;
		public void MovePosition(Vector2 position) => target = position;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		static List<BoxCollider2D> Boxes() => Host.Active().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();
		static bool HasBody(Component c) => c.GetComponent<Rigidbody2D>() != null;

		// How far a box at p would sink into b along x and along y; both > 0 when they overlap.
		static Vector2 Depth(Vector3 p, Vector2 size, BoxCollider2D b)
		{
			Vector3 d = p - b.transform.position;
			return new Vector2((size.x + b.size.x) / 2 - Math.Abs(d.x), (size.y + b.size.y) / 2 - Math.Abs(d.y));
		}

		// The nearest enabled box on a layer of the mask along the ray; a box holding the origin is met at 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			foreach (var box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				Vector3 c = box.transform.position;
				float near = 0, far = distance;
				for (int axis = 0; axis < 2; axis++)
				{
					float o = axis == 0 ? origin.x - c.x : origin.y - c.y;
					float d = axis == 0 ? direction.x : direction.y;
					float h = (axis == 0 ? box.size.x : box.size.y) / 2;
					if (d == 0)
					{
						far = Math.Abs(o) > h ? -1 : far;
						continue;
					}
					near = Math.Max(near, Math.Min((-h - o) / d, (h - o) / d));
					far = Math.Min(far, Math.Max((-h - o) / d, (h - o) / d));
				}
				if (near <= far)
				{
					hit.collider = box;
					distance = near;
				}
			}
			return hit;
		}

		// One step of 0.02 s: gravity, moves, bodies pushed out of the solid boxes that have no body, then triggers.
		internal static void Step()
		{
			var boxes = Boxes();
			foreach (var body in Host.Active().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
			{
				body.velocity.y -= 9.81f * body.gravityScale * 0.02f;
				Vector3 move = body.velocity * 0.02f, from = body.target ?? body.transform.position, p = from + move;
				body.target = null;
				var own = body.GetComponent<BoxCollider2D>();
				bool solid = own != null && own.enabled && !own.isTrigger;
				foreach (var wall in boxes.Where(w => solid && !w.isTrigger && !HasBody(w)))
				{
					Vector2 depth = Depth(p, own.size, wall), before = Depth(from, own.size, wall);
					if (depth.x <= 0 || depth.y <= 0)
					{
						continue;
					}
					// Back out on the side it came from: across x only when it was already level with the box.
					Vector3 d = from - wall.transform.position;
					if (before.y > 0 && (before.x <= 0 || depth.x < depth.y))
					{
						p.x = wall.transform.position.x + (d.x < 0 ? -1 : 1) * (own.size.x + wall.size.x) / 2;
						body.velocity.x = body.velocity.x * d.x < 0 ? 0 : body.velocity.x;
					}
					else
					{
						p.y = wall.transform.position.y + (d.y < 0 ? -1 : 1) * (own.size.y + wall.size.y) / 2;
						body.velocity.y = body.velocity.y * d.y < 0 ? 0 : body.velocity.y;
					}
				}
				body.transform.position = p;
			}
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					Vector2 depth = Depth(a.transform.position, a.size, b);
					if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && depth.x > 0 && depth.y > 0)
					{
						now.Add((a, b));
					}
				}
			}
			foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)))
			{
				Tell(a, b);
				Tell(b, a);
			}
			touching = now;
		}

		static void Tell(Collider2D to, Collider2D other)
		{
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
			{
				Host.Send(b, "OnTriggerEnter2D", other);
			}
		}
	}
}
