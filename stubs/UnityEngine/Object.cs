// Stand-in for the Unity engine (not the engine): Object (identity, fake null, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class UnityException : Exception {
		public UnityException (string message) : base(message) {}
	}

	public class Object {
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool IsDestroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName () { return objName; }
		internal virtual void SetName (string value) { objName = value; }
		public int GetInstanceID () { return id; }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		// Called on each copied component once Instantiate has re-pointed its references.
		internal virtual void OnCloned () {}

		internal Object ShallowCopy ()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.IsDestroyed = false;
			return o;
		}

		static bool IsNull (Object o) { return (object)o == null || o.IsDestroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && IsDestroyed; }
		public override int GetHashCode () { return id; }

		public static Object Instantiate (Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }
		public static void Destroy (Object obj, float t) { if (!IsNull(obj)) Engine.destroyQueue.Add(new Engine.Pending { target = obj, due = Time.time + t }); }
		public static void DestroyObject (Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject (Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] res = new T[found.Length];
			Array.Copy(found, res, found.Length);
			return res;
		}
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject go in GameObject.All) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					res.Add(go);
				foreach (Component c in go.comps)
					if (type.IsInstanceOfType(c) && !c.IsDestroyed)
						res.Add(c);
			}
			return res.ToArray();
		}

		// Instantiate: copies the hierarchy, re-points references inside it, wakes the copy.
		static Object Clone (Object original, Vector3? position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) {
				// Anything outside a hierarchy gets a member-by-member copy that shares every
				// object it refers to, while Unity clones such objects through serialization,
				// which gives them copies of their serialized data.
				Object o = original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();	// pairs: original, copy
			GameObject root = CopyTree(src.transform, null, map, copies);
			for (int i = 0; i < copies.Count; i += 2)
				Repoint(copies[i + 1], copies[i], map);
			for (int i = 0; i < copies.Count; i += 2)
				copies[i + 1].OnCloned();
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;
			root.Refresh();
			return (Object)map[original];
		}

		static GameObject CopyTree (Transform src, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject s = src.gameObject, g = new GameObject(s);
			map[s] = g;
			foreach (Component c in s.comps) {
				if (c.IsDestroyed)
					continue;
				Component k = (Component)c.ShallowCopy();
				k.ResetForCopy(g);
				if (k is Transform)
					g.tr = (Transform)k;
				g.comps.Add(k);
				if (k is MonoBehaviour)
					MonoBehaviour.all.Add((MonoBehaviour)k);
				map[c] = k;
				copies.Add(c);
				copies.Add(k);
			}
			g.tr.parentT = parent;
			if (parent != null)
				parent.children.Add(g.tr);
			foreach (Transform ch in src.children.ToArray())
				CopyTree(ch, g.tr, map, copies);
			return g;
		}

		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Game scripts get Unity's rule: serialized fields are copied, the others keep a fresh instance's values.
		static void Repoint (Component copy, Component src, Dictionary<object, object> map)
		{
			Type type = copy.GetType();
			object fresh = type.Assembly != engine ? Activator.CreateInstance(type, true) : null;
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (fresh != null && !Serialized(f))
						f.SetValue(copy, f.GetValue(fresh));
					else
						f.SetValue(copy, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool Serialized (FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerialType(f.FieldType, true);
		}

		static bool SerialType (Type t, bool containers)
		{
			if (containers && t.IsArray && t.GetArrayRank() == 1)
				return SerialType(t.GetElementType(), false);
			if (containers && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return SerialType(t.GetGenericArguments()[0], false);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine")
				|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsArray && !t.IsGenericType);
		}

		// Copies containers and [Serializable] data, maps Objects inside the copied hierarchy to their copies.
		static object CopyValue (object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			object done;
			if (map.TryGetValue(v, out done))
				return done;
			if (v is Object || v is Delegate)
				return v;
			Type t = v.GetType();
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++)
						a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v)
					l.Add(CopyValue(e, map));
				return l;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly || t.Assembly == engine)
				return v;
			// The map copies each [Serializable] object once, so fields that shared it share the
			// copy, and a null stays null. Unity's serializer instead gives each field its own
			// copy and puts a new instance in place of a null.
			object c = memberwise.Invoke(v, null);
			map[v] = c;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, CopyValue(f.GetValue(v), map));
			return c;
		}
	}
}
