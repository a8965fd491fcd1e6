// Stand-in for the Unity engine (not the engine): 3D rigid body, box colliders and camera-ray casts.
namespace UnityEngine {
	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		internal Vector3 force;

		// Force mode: applied over the next fixed step as force / mass.
		public void AddForce (Vector3 force)
		{
			this.force = new Vector3(this.force.x + force.x, this.force.y + force.y, this.force.z + force.z);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or its nearest parent.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal virtual void Bounds (out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public sealed class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
			Vector3 h = new Vector3(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f, Mathf.Abs(size.z * s.z) / 2f);
			min = new Vector3(c.x - h.x, c.y - h.y, c.z - h.z);
			max = new Vector3(c.x + h.x, c.y + h.y, c.z + h.z);
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// The nearest box collider hit by the ray within distance (triggers included, as in Unity 4).
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = PhysicsWorld.Cast3D(ray, distance, layerMask);
			return hitInfo.collider != null;
		}
	}
}
