// Stand-in for the Unity engine (not the engine): Camera with an orthographic, axis-aligned mapping.
namespace UnityEngine {
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float depth;
		public TransparencySortMode transparencySortMode;
		float fixedAspect = -1f;

		public float aspect {
			get { return fixedAspect > 0 ? fixedAspect : Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
			set { fixedAspect = value; }
		}

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.all)
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		// Viewport (0..1) <-> world; z is the distance in front of the camera.
		internal Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2, w = h * aspect;
			return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2, w = h * aspect;
			return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
		public Ray ScreenPointToRay (Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward);
		}
	}
}
