// Stand-in for the Unity engine (not the engine): GameObject (components, activity, layer, tag, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Each constructed object joins the static all list, which Find and the tag searches scan in
	/// creation order. Activity is resolved by walking up the parents, and Refresh pushes changes
	/// down the subtree so that each behaviour's Sync sends Awake, OnEnable or OnDisable.
	/// Components flagged destroyed are skipped by the lookups.
	/// </summary>
	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool isAsset, keep;
		bool active = true;
		string tagName = "Untagged";
		public int layer;

		public GameObject () : this("New Game Object") {}
		public GameObject (string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			all.Add(this);
		}
		// Bare copy for Instantiate (components are added by the caller).
		internal GameObject (GameObject src)
		{
			name = src.name;
			active = src.active;
			layer = src.layer;
			tagName = src.tagName;
			all.Add(this);
		}

		internal static IEnumerable<GameObject> All { get { return all.ToArray(); } }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !IsDestroyed && (tr.parentT == null ? !isAsset : tr.parentT.go.activeInHierarchy); }
		}

		public string tag {
			get { return tagName; }
			set {
				if (!LayerMask.TagDefined(value))
					throw new UnityException("Tag: " + value + " is not defined.");
				tagName = value;
			}
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			Refresh();
		}

		// Sends Awake / OnEnable / OnDisable as the activity of this subtree now requires.
		internal void Refresh ()
		{
			if (IsDestroyed)
				return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour)
					((MonoBehaviour)c).Sync();
			foreach (Transform ch in tr.children.ToArray())
				ch.go.Refresh();
		}

		public Component AddComponent (Type type)
		{
			// Only the first type of each RequireComponent (m_Type0) is added here; Unity also
			// adds the second and third types that the attribute can name.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour) {
				MonoBehaviour.all.Add((MonoBehaviour)c);
				((MonoBehaviour)c).Sync();
			}
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c) && !c.IsDestroyed)
					return c;
			return null;
		}
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T> () where T : Component
		{
			List<T> res = new List<T>();
			foreach (Component c in comps)
				if (c is T && !c.IsDestroyed)
					res.Add((T)c);
			return res.ToArray();
		}
		public T GetComponentInChildren<T> () where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T> () where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			List<T> res = new List<T>();
			Collect(res, includeInactive);
			return res.ToArray();
		}
		void Collect<T> (List<T> res, bool inactive) where T : Component
		{
			if (!inactive && !activeInHierarchy)
				return;
			res.AddRange(GetComponents<T>());
			foreach (Transform ch in tr.children)
				ch.go.Collect(res, inactive);
		}
		public T GetComponentInParent<T> () where T : Component
		{
			for (Transform t = tr; t != null; t = t.parentT) {
				T c = t.go.activeInHierarchy ? t.go.GetComponent<T>() : null;
				if (c != null)
					return c;
			}
			return null;
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			if (activeInHierarchy)
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour && !c.IsDestroyed)
						got |= Engine.Call((MonoBehaviour)c, methodName, value, true);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Engine messages (OnTriggerEnter2D, OnMouseDown, ...) to the enabled behaviours.
		internal void SendEngineMessage (string method, object arg)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.IsDestroyed && ((MonoBehaviour)c).enabled)
					Engine.Call((MonoBehaviour)c, method, arg, arg != null);
		}

		public static GameObject Find (string name)
		{
			string[] path = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in all) {
				if (go.name != path[first] || !go.activeInHierarchy || (rooted && go.tr.parentT != null))
					continue;
				Transform t = path.Length > first + 1 ? go.tr.Find(string.Join("/", path, first + 1, path.Length - first - 1)) : go.tr;
				if (t != null && t.go.activeInHierarchy)
					return t.go;
			}
			return null;
		}

		public static GameObject FindWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			if (!LayerMask.TagDefined(tag))
				throw new UnityException("Tag: " + tag + " is not defined.");
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in all)
				if (go.tagName == tag && go.activeInHierarchy)
					res.Add(go);
			return res.ToArray();
		}
	}
}
