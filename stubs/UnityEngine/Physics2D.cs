// Stand-in for the Unity engine (not the engine): 2D queries, layer ignores and the 2D hit and contact types.
namespace UnityEngine {
	public struct RaycastHit2D {
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public Collider2D collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct ContactPoint2D {
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D {
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public ContactPoint2D[] contacts;

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public static class Physics2D {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			PhysicsWorld.IgnoreLayers(layer1, layer2, ignore);
		}

		// The nearest collider along the ray; one that contains the origin is hit at the origin.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
			Vector2 d = len > 0f ? new Vector2(direction.x / len, direction.y / len) : new Vector2(0f, 0f);
			return PhysicsWorld.Cast2D(origin, d, distance, layerMask);
		}

		public static RaycastHit2D Linecast (Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = new Vector2(end.x - start.x, end.y - start.y);
			return Raycast(start, d, Mathf.Sqrt(d.x * d.x + d.y * d.y), layerMask);
		}
	}
}
