// Stand-in for the Unity engine (not the engine): the 2D rigid body, moved by PhysicsWorld each fixed step.
namespace UnityEngine {
	public sealed class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float drag;
		public float gravityScale = 1f;
		public float mass = 1f;
		internal Vector2 force;

		// Force mode: applied over the next fixed step as force / mass.
		public void AddForce (Vector2 force)
		{
			this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
		}

		// No rotation is simulated, so the point of application does not matter.
		public void AddForceAtPosition (Vector2 force, Vector2 position)
		{
			AddForce(force);
		}
	}
}
