// Stand-in for the Unity engine (not the engine): Component, Behaviour, MonoBehaviour and script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		/// <summary>
		/// This stub has only the one-type constructor, unlike Unity, which also takes two or three
		/// required types.
		/// </summary>
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		/// <summary>
		/// This stub drops the menu name and has only this constructor, unlike Unity, which keeps
		/// the name and also takes a menu order.
		/// </summary>
		public AddComponentMenu (string menuName) {}
	}

	public class Component : Object {
		internal GameObject go;

		internal override string GetName () { return go != null ? go.name : base.GetName(); }
		internal override void SetName (string value) { if (go != null) go.name = value; else base.SetName(value); }
		internal virtual void ResetForCopy (GameObject owner) { go = owner; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.tr : null; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T> () where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () where T : Component { return go.GetComponentInParent<T>(); }

		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		public void SendMessage (string methodName) { go.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				if (go != null && this is MonoBehaviour)
					((MonoBehaviour)this).Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal bool awoken, started, isLive;

		internal override void ResetForCopy (GameObject owner)
		{
			base.ResetForCopy(owner);
			awoken = started = isLive = false;
		}

		// Awake on first activity, then OnEnable / OnDisable whenever "enabled and active" changes.
		// While a scene builder runs, this waits until the whole scene exists (as a loaded scene in Unity).
		internal void Sync ()
		{
			if (IsDestroyed || Engine.building)
				return;
			bool act = go.activeInHierarchy;
			if (act && !awoken) {
				awoken = true;
				Engine.Call(this, "Awake", null, false);
				if (IsDestroyed)
					return;
				act = go.activeInHierarchy;
			}
			if (!act)
				Coroutine.Stop(this);
			bool live = act && enabled;
			if (live == isLive)
				return;
			isLive = live;
			Engine.Call(this, live ? "OnEnable" : "OnDisable", null, false);
		}

		public void Invoke (string methodName, float time)
		{
			if (Engine.Method(GetType(), methodName, false) == null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Time.time + time });
		}
		public Coroutine StartCoroutine (IEnumerator routine) { return Coroutine.Start(this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			object r;
			Engine.Call(this, methodName, value, value != null, out r);
			if (!(r is IEnumerator)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, (IEnumerator)r);
		}
	}
}
