// Stand-in for the Unity engine (not the engine): the plain physics world, stepped by the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	// A collider in world space: an axis-aligned box (half sizes hx, hy) or a circle (radius r).
	internal struct Shape2 {
		public bool circle;
		public float x, y, hx, hy, r;
	}

	internal static class PhysicsWorld {
		/// <summary>
		/// Gravity is fixed here and pulls only 2D bodies, along -y. Unity lets Physics2D.gravity
		/// be changed and also pulls 3D rigid bodies that use gravity.
		/// </summary>
		const float Gravity = -9.81f;
		const float Touch = 0.01f;	// bodies this close still count as touching
		static readonly uint[] ignored = new uint[32];
		static Dictionary<long, Collider2D[]> triggers2D = new Dictionary<long, Collider2D[]>();
		static Dictionary<long, Collider2D[]> contacts2D = new Dictionary<long, Collider2D[]>();
		static Dictionary<long, Collider[]> triggers3D = new Dictionary<long, Collider[]>();

		internal static void Reset ()
		{
			System.Array.Clear(ignored, 0, ignored.Length);
			triggers2D.Clear();
			contacts2D.Clear();
			triggers3D.Clear();
		}

		internal static void IgnoreLayers (int a, int b, bool ignore)
		{
			if (a < 0 || a > 31 || b < 0 || b > 31)
				return;
			if (ignore) {
				ignored[a] |= 1u << b;
				ignored[b] |= 1u << a;
			} else {
				ignored[a] &= ~(1u << b);
				ignored[b] &= ~(1u << a);
			}
		}

		// Enabled components of type T on active objects.
		static List<T> Live<T> () where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in GameObject.All) {
				if (!go.activeInHierarchy)
					continue;
				foreach (T c in go.GetComponents<T>())
					if (On(c))
						list.Add(c);
			}
			return list;
		}

		static bool On (Component c)
		{
			if (c == null || !c.gameObject.activeInHierarchy)
				return false;
			Behaviour b = c as Behaviour;
			Collider k = c as Collider;
			return (b == null || b.enabled) && (k == null || k.enabled);
		}

		static long Key (Object a, Object b)
		{
			int i = a.GetInstanceID(), j = b.GetInstanceID();
			if (i > j) {
				int t = i;
				i = j;
				j = t;
			}
			return ((long)i << 32) | (uint)j;
		}

		static bool Dynamic (Rigidbody2D rb) { return (object)rb != null && !rb.isKinematic; }

		struct Msg {
			public GameObject go;
			public string name;
			public object arg;
		}

		static readonly List<Msg> outbox = new List<Msg>();

		static void Send (GameObject go, string name, object arg) { outbox.Add(new Msg { go = go, name = name, arg = arg }); }

		// One fixed step: move the bodies, resolve contacts, then send the messages to objects still active.
		internal static void FixedStep (float dt)
		{
			outbox.Clear();
			Step2D(dt);
			Step3D(dt);
			Msg[] msgs = outbox.ToArray();
			outbox.Clear();
			foreach (Msg m in msgs)
				if (m.go != null && m.go.activeInHierarchy)
					m.go.SendEngineMessage(m.name, m.arg);
		}

		static void Step2D (float dt)
		{
			foreach (Rigidbody2D b in Live<Rigidbody2D>()) {
				if (!b.isKinematic) {
					float m = b.mass > 0f ? b.mass : 1f;
					float vx = b.velocity.x + b.force.x / m * dt;
					float vy = b.velocity.y + (Gravity * b.gravityScale + b.force.y / m) * dt;
					float damp = 1f / (1f + dt * Mathf.Max(0f, b.drag));
					b.velocity = new Vector2(vx * damp, vy * damp);
					Vector3 p = b.transform.position;
					b.transform.position = new Vector3(p.x + b.velocity.x * dt, p.y + b.velocity.y * dt, p.z);
				}
				b.force = new Vector2(0f, 0f);
			}
			List<Collider2D> cols = Live<Collider2D>();
			int n = cols.Count;
			Shape2[] shapes = new Shape2[n];
			Rigidbody2D[] rbs = new Rigidbody2D[n];
			for (int i = 0; i < n; i++) {
				shapes[i] = cols[i].Shape();
				rbs[i] = cols[i].attachedRigidbody;
			}
			Vector2 nrm = new Vector2(0f, 0f);
			// Push dynamic bodies out of solid colliders along the normal and stop them there.
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					if (!Pair(cols, rbs, i, j) || cols[i].isTrigger || cols[j].isTrigger)
						continue;
					bool di = Dynamic(rbs[i]), dj = Dynamic(rbs[j]);
					float d = (di || dj) ? Depth(shapes[i], shapes[j], out nrm) : 0f;
					if (d <= 0f)
						continue;
					// The depth goes wholly to a lone dynamic body, or half to each of two
					// whatever their masses, and the body loses only the velocity going into the
					// surface. Unity's 2D solver weighs mass, friction and bounciness instead.
					float share = di && dj ? d / 2f : d;
					if (di)
						Push(rbs[i], -nrm.x, -nrm.y, share, cols, rbs, shapes);
					if (dj)
						Push(rbs[j], nrm.x, nrm.y, share, cols, rbs, shapes);
				}
			}
			Dictionary<long, Collider2D[]> triggers = new Dictionary<long, Collider2D[]>();
			Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					if (!Pair(cols, rbs, i, j))
						continue;
					Collider2D a = cols[i], b = cols[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(rbs[i]) && !Dynamic(rbs[j]))
						continue;
					float d = Depth(shapes[i], shapes[j], out nrm);
					if (trigger ? d <= 0f : d <= -Touch)
						continue;
					long k = Key(a, b);
					if (trigger) {
						triggers[k] = new Collider2D[] { a, b };
						if (!triggers2D.ContainsKey(k)) {
							Send(a.gameObject, "OnTriggerEnter2D", b);
							Send(b.gameObject, "OnTriggerEnter2D", a);
						}
						continue;
					}
					// Solid contacts send only OnCollisionEnter2D, and 2D triggers send only enter
					// and exit. No stay messages and no OnCollisionExit2D are sent, all of which
					// Unity sends.
					contacts[k] = new Collider2D[] { a, b };
					if (contacts2D.ContainsKey(k))
						continue;
					Vector2 pt = ContactPoint(shapes[i], shapes[j], nrm);
					Send(a.gameObject, "OnCollisionEnter2D", Hit(b, rbs[j], pt, -nrm.x, -nrm.y));
					Send(b.gameObject, "OnCollisionEnter2D", Hit(a, rbs[i], pt, nrm.x, nrm.y));
				}
			}
			// Overlaps that ended send an exit; destroyed or switched-off colliders drop out quietly.
			foreach (KeyValuePair<long, Collider2D[]> e in triggers2D) {
				Collider2D a = e.Value[0], b = e.Value[1];
				if (!triggers.ContainsKey(e.Key) && On(a) && On(b)) {
					Send(a.gameObject, "OnTriggerExit2D", b);
					Send(b.gameObject, "OnTriggerExit2D", a);
				}
			}
			triggers2D = triggers;
			contacts2D = contacts;
		}

		// Two colliders interact unless they share a body, neither has one, or their layers ignore each other.
		static bool Pair (List<Collider2D> cols, Rigidbody2D[] rbs, int i, int j)
		{
			if ((object)rbs[i] == (object)rbs[j])
				return false;
			int li = cols[i].gameObject.layer, lj = cols[j].gameObject.layer;
			return (ignored[li & 31] & (1u << (lj & 31))) == 0;
		}

		static void Push (Rigidbody2D rb, float nx, float ny, float d, List<Collider2D> cols, Rigidbody2D[] rbs, Shape2[] shapes)
		{
			Vector3 p = rb.transform.position;
			rb.transform.position = new Vector3(p.x + nx * d, p.y + ny * d, p.z);
			float vn = rb.velocity.x * nx + rb.velocity.y * ny;
			if (vn < 0f)
				rb.velocity = new Vector2(rb.velocity.x - vn * nx, rb.velocity.y - vn * ny);
			for (int k = 0; k < cols.Count; k++)
				if ((object)rbs[k] == (object)rb)
					shapes[k] = cols[k].Shape();
		}

		static Collision2D Hit (Collider2D other, Rigidbody2D rb, Vector2 point, float nx, float ny)
		{
			Collision2D c = new Collision2D();
			c.collider = other;
			c.rigidbody = rb;
			c.contacts = new ContactPoint2D[] { new ContactPoint2D { point = point, normal = new Vector2(nx, ny) } };
			return c;
		}

		// Penetration of b into a (negative: the gap between them), and the normal from a towards b.
		internal static float Depth (Shape2 a, Shape2 b, out Vector2 n)
		{
			float dx = b.x - a.x, dy = b.y - a.y;
			if (a.circle && b.circle) {
				float len = Mathf.Sqrt(dx * dx + dy * dy);
				n = len > 1e-6f ? new Vector2(dx / len, dy / len) : new Vector2(0f, 1f);
				return a.r + b.r - len;
			}
			if (a.circle || b.circle) {
				Shape2 box = a.circle ? b : a, c = a.circle ? a : b;
				float px = Mathf.Clamp(c.x, box.x - box.hx, box.x + box.hx), py = Mathf.Clamp(c.y, box.y - box.hy, box.y + box.hy);
				float ex = c.x - px, ey = c.y - py, len = Mathf.Sqrt(ex * ex + ey * ey), d;
				if (len > 1e-6f) {
					n = new Vector2(ex / len, ey / len);
					d = c.r - len;
				} else {
					// The centre is inside the box: leave by the nearer face.
					float ox = box.hx - Mathf.Abs(c.x - box.x), oy = box.hy - Mathf.Abs(c.y - box.y);
					n = ox < oy ? new Vector2(c.x < box.x ? -1f : 1f, 0f) : new Vector2(0f, c.y < box.y ? -1f : 1f);
					d = c.r + Mathf.Min(ox, oy);
				}
				if (a.circle)
					n = new Vector2(-n.x, -n.y);
				return d;
			}
			float overX = a.hx + b.hx - Mathf.Abs(dx), overY = a.hy + b.hy - Mathf.Abs(dy);
			n = overX < overY ? new Vector2(dx < 0f ? -1f : 1f, 0f) : new Vector2(0f, dy < 0f ? -1f : 1f);
			return Mathf.Min(overX, overY);
		}

		static Vector2 ContactPoint (Shape2 a, Shape2 b, Vector2 n)
		{
			if (a.circle)
				return new Vector2(a.x + n.x * a.r, a.y + n.y * a.r);
			if (b.circle)
				return new Vector2(b.x - n.x * b.r, b.y - n.y * b.r);
			// The middle of the boxes' common part.
			float x0 = Mathf.Max(a.x - a.hx, b.x - b.hx), x1 = Mathf.Min(a.x + a.hx, b.x + b.hx);
			float y0 = Mathf.Max(a.y - a.hy, b.y - b.hy), y1 = Mathf.Min(a.y + a.hy, b.y + b.hy);
			return new Vector2((x0 + x1) / 2f, (y0 + y1) / 2f);
		}

		// Distance along the unit direction (dx, dy) to where the ray enters s (0 from inside), or -1.
		static float Cast (Shape2 s, float ox, float oy, float dx, float dy, out Vector2 n)
		{
			n = new Vector2(-dx, -dy);
			float fx = ox - s.x, fy = oy - s.y;
			if (s.circle) {
				float c = fx * fx + fy * fy - s.r * s.r;
				if (c <= 0f)
					return 0f;
				float b = fx * dx + fy * dy, disc = b * b - c;
				if (disc < 0f || dx * dx + dy * dy == 0f)
					return -1f;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0f)
					return -1f;
				n = new Vector2((fx + t * dx) / s.r, (fy + t * dy) / s.r);
				return t;
			}
			if (Mathf.Abs(fx) <= s.hx && Mathf.Abs(fy) <= s.hy)
				return 0f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			if (!Slab(fx, dx, s.hx, ref tmin, ref tmax, out bool nearX) | !Slab(fy, dy, s.hy, ref tmin, ref tmax, out bool nearY) || tmax < tmin || tmin < 0f)
				return -1f;
			n = nearY ? new Vector2(0f, dy > 0f ? -1f : 1f) : new Vector2(dx > 0f ? -1f : 1f, 0f);
			return tmin;
		}

		// One axis of the slab test; near is true when this axis sets the entry point.
		static bool Slab (float f, float d, float h, ref float tmin, ref float tmax, out bool near)
		{
			near = false;
			if (d == 0f)
				return Mathf.Abs(f) <= h;
			float t1 = (-h - f) / d, t2 = (h - f) / d;
			if (t1 > t2) {
				float t = t1;
				t1 = t2;
				t2 = t;
			}
			if (t1 > tmin) {
				tmin = t1;
				near = true;
			}
			tmax = Mathf.Min(tmax, t2);
			return true;
		}

		internal static RaycastHit2D Cast2D (Vector2 o, Vector2 d, float distance, int mask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float best = float.PositiveInfinity;
			foreach (Collider2D c in Live<Collider2D>()) {
				if ((mask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector2 n;
				float t = Cast(c.Shape(), o.x, o.y, d.x, d.y, out n);
				if (t < 0f || t > distance || t >= best)
					continue;
				best = t;
				hit.collider = c;
				hit.point = new Vector2(o.x + d.x * t, o.y + d.y * t);
				hit.normal = n;
				hit.distance = t;
			}
			return hit;
		}

		static void Step3D (float dt)
		{
			// 3D bodies move only by their velocity and added force, with no gravity, no drag and
			// no solid collisions, unlike Unity.
			foreach (Rigidbody b in Live<Rigidbody>()) {
				float m = b.mass > 0f ? b.mass : 1f;
				Vector3 v = new Vector3(b.velocity.x + b.force.x / m * dt, b.velocity.y + b.force.y / m * dt, b.velocity.z + b.force.z / m * dt);
				b.velocity = v;
				b.force = new Vector3(0f, 0f, 0f);
				Vector3 p = b.transform.position;
				b.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z + v.z * dt);
			}
			List<Collider> cols = Live<Collider>();
			int n = cols.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			Rigidbody[] rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) {
				cols[i].Bounds(out min[i], out max[i]);
				rbs[i] = cols[i].attachedRigidbody;
			}
			Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Collider a = cols[i], b = cols[j];
					if (!(a.isTrigger || b.isTrigger) || (object)rbs[i] == (object)rbs[j])
						continue;
					if (min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y || min[i].z >= max[j].z || min[j].z >= max[i].z)
						continue;
					long k = Key(a, b);
					triggers[k] = new Collider[] { a, b };
					if (!triggers3D.ContainsKey(k)) {
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					}
					Send(a.gameObject, "OnTriggerStay", b);
					Send(b.gameObject, "OnTriggerStay", a);
				}
			}
			// A 3D overlap that ends sends no OnTriggerExit here, while Unity sends one.
			triggers3D = triggers;
		}

		static float At (Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		internal static RaycastHit Cast3D (Ray ray, float distance, int mask)
		{
			RaycastHit hit = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction;
			float len = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (len == 0f)
				return hit;
			d = new Vector3(d.x / len, d.y / len, d.z / len);
			float best = float.PositiveInfinity;
			foreach (Collider c in Live<Collider>()) {
				if ((mask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 lo, hi;
				// Each collider counts as the world-axis-aligned box from Bounds, so its rotation
				// is ignored, unlike Unity's colliders.
				c.Bounds(out lo, out hi);
				// Starting tmin at 0 makes a ray that begins inside a box hit it at distance 0.
				// Unity's Physics.Raycast does not report colliders that contain its origin.
				float tmin = 0f, tmax = distance;
				int axis = -1;
				bool miss = false;
				for (int a = 0; a < 3 && !miss; a++) {
					bool near;
					float h = (At(hi, a) - At(lo, a)) / 2f;
					miss = !Slab(At(o, a) - At(lo, a) - h, At(d, a), h, ref tmin, ref tmax, out near) || tmax < tmin;
					if (near)
						axis = a;
				}
				if (miss || tmin >= best)
					continue;
				best = tmin;
				Vector3 normal = new Vector3(-d.x, -d.y, -d.z);
				if (axis >= 0) {
					float side = At(d, axis) > 0f ? -1f : 1f;
					normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
				}
				hit.collider = c;
				hit.point = new Vector3(o.x + d.x * tmin, o.y + d.y * tmin, o.z + d.z * tmin);
				hit.normal = normal;
				hit.distance = tmin;
			}
			return hit;
		}

		// Enabled cameras on active objects, the frontmost (highest depth) first.
		internal static IEnumerable<Camera> Cameras ()
		{
			return Live<Camera>().OrderByDescending(c => c.depth);
		}

		// What a mouse press at this screen point lands on: the hit of the frontmost camera that has one.
		internal static GameObject PickMouse (Vector3 screenPos)
		{
			foreach (Camera cam in Cameras()) {
				GameObject found = PickMouse(cam.ScreenPointToRay(screenPos));
				if (found != null)
					return found;
			}
			return null;
		}

		// What a mouse press on this ray would land on: a 3D collider hit by the ray, else the
		// nearest (smallest z) 2D collider containing the ray origin's x and y. Ignore Raycast is skipped.
		internal static GameObject PickMouse (Ray ray)
		{
			RaycastHit hit = Cast3D(ray, float.PositiveInfinity, Physics.DefaultRaycastLayers);
			if (hit.collider != null)
				return hit.collider.gameObject;
			GameObject found = null;
			Vector2 n;
			foreach (Collider2D c in Live<Collider2D>()) {
				if (c.gameObject.layer == 2 || Cast(c.Shape(), ray.origin.x, ray.origin.y, 0f, 0f, out n) != 0f)
					continue;
				if (found == null || c.transform.position.z < found.transform.position.z)
					found = c.gameObject;
			}
			return found;
		}
	}
}
