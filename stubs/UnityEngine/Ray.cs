// Stand-in for the Unity engine (not the engine): Ray.
namespace UnityEngine {
	public struct Ray {
		Vector3 o, d;

		public Ray (Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public override string ToString () { return string.Format("Origin: {0}, Dir: {1}", o, d); }
	}
}
