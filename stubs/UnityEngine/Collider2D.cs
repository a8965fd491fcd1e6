// Stand-in for the Unity engine (not the engine): 2D colliders, axis-aligned boxes and circles (no rotation).
namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;

		// The Rigidbody2D on this object or its nearest parent.
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal virtual Shape2 Shape () { return new Shape2 { x = transform.position.x, y = transform.position.y }; }

		internal Vector2 WorldCenter (Vector2 center)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Vector2(p.x + center.x * s.x, p.y + center.y * s.y);
		}
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 center;
		public Vector2 size = new Vector2(1f, 1f);

		internal override Shape2 Shape ()
		{
			Vector2 c = WorldCenter(center);
			Vector3 s = transform.lossyScale;
			return new Shape2 { x = c.x, y = c.y, hx = Mathf.Abs(size.x * s.x) / 2f, hy = Mathf.Abs(size.y * s.y) / 2f };
		}
	}

	public sealed class CircleCollider2D : Collider2D {
		public Vector2 center;
		public float radius = 0.5f;

		internal override Shape2 Shape ()
		{
			Vector2 c = WorldCenter(center);
			Vector3 s = transform.lossyScale;
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			return new Shape2 { circle = true, x = c.x, y = c.y, hx = r, hy = r, r = r };
		}
	}
}
