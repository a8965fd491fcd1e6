// Stand-in for the Unity engine (not the engine): EngineHost is the stand-in's own class (not Unity API) through
// which tests and the example drive the world: scenes, frames, input. Engine holds the frame loop's internals.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Engine.Frame runs one frame: it applies the host's queued input, advances the clocks, runs
	/// Start, FixedUpdate with physics steps, mouse messages, Update, due Invokes, coroutines,
	/// LateUpdate, OnGUI, end-of-frame coroutines and queued destroys, and finally any pending
	/// level load. EngineHost drives that loop. Reset clears all static state between tests. Scenes
	/// are built by registered actions, indexed by registration order. Input calls only queue
	/// actions for the next Step, so Click takes two frames. Messages are found by reflection and
	/// cached per type, name and arity.
	/// </summary>
	public static class EngineHost {
		public static SystemLanguage Language = SystemLanguage.English;
		public static int TouchCount { get { return Input.touches; } set { Input.touches = value; } }
		// Exceptions thrown by game code during messages (logged and swallowed, as Unity does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Silently destroys everything and clears all engine state; PlayerPrefs are reloaded from prefsPath.
		public static void Reset (string prefsPath = null)
		{
			foreach (GameObject go in GameObject.all) {
				go.IsDestroyed = true;
				foreach (Component c in go.comps)
					c.IsDestroyed = true;
			}
			GameObject.all.Clear();
			MonoBehaviour.all.Clear();
			Coroutine.all.Clear();
			Engine.invokes.Clear();
			Engine.destroyQueue.Clear();
			Engine.sceneNames.Clear();
			Engine.builders.Clear();
			Engine.pendingLevel = -1;
			Engine.building = false;
			Engine.mouseTarget = null;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Resources.loaded.Clear();
			LayerMask.Reset();
			Time.Reset();
			Input.Reset();
			PhysicsWorld.Reset();
			PlayerPrefs.Load(prefsPath);
			// This is a fixed 960 by 640 screen, whereas in Unity Screen.width and height follow
			// the real window or game view.
			Screen.width = 960;
			Screen.height = 640;
			Language = SystemLanguage.English;
			Exceptions.Clear();
		}

		// Scenes in build order: the index is the order of registration.
		public static void RegisterScene (string name, Action build)
		{
			Engine.sceneNames.Add(name);
			Engine.builders.Add(build);
		}

		// Loads at once, as LoadLevel does at the end of a frame.
		public static void LoadScene (string name)
		{
			int index = Engine.sceneNames.IndexOf(name);
			if (index < 0)
				throw new ArgumentException("No scene registered as " + name);
			Engine.Load(index);
		}

		// A prefab asset: not in the scene (no messages, not found), kept across loads; Instantiate gives live copies.
		public static GameObject Prefab (string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			go.Refresh();
			return go;
		}

		public static void Step (float dt = 1f / 60f) { Engine.Frame(dt); }
		public static void Run (float seconds, float dt = 1f / 60f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--)
				Engine.Frame(dt);
		}

		// Input for the next frame.
		public static void MouseMove (Vector3 screenPos) { Input.pending.Add(() => Input.mouse = screenPos); }
		public static void MouseDown (Vector3 screenPos)
		{
			Input.pending.Add(() => {
				Input.mouse = screenPos;
				Input.Press(true);
			});
		}
		public static void MouseUp () { Input.pending.Add(() => Input.Press(false)); }
		public static void Click (Vector3 screenPos)
		{
			MouseDown(screenPos);
			Step();
			MouseUp();
			Step();
		}
		public static void ClickObject (GameObject go)
		{
			// Where the frontmost camera that sees it shows it, else through Camera.main.
			Camera cam = PhysicsWorld.Cameras().FirstOrDefault(c => Sees(c, go.transform.position)) ?? Camera.main;
			if (cam == null)
				throw new InvalidOperationException("ClickObject needs a camera");
			Click(cam.WorldToScreenPoint(go.transform.position));
		}
		static bool Sees (Camera cam, Vector3 p)
		{
			Vector3 v = cam.WorldToViewportPoint(p);
			return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
		}
		public static void KeyDown (string key) { Input.pending.Add(() => Input.Key(key, true)); }
		public static void KeyUp (string key) { Input.pending.Add(() => Input.Key(key, false)); }
	}

	internal static class Engine {
		internal class Pending {
			public Object target;
			public string method;
			public float due;
		}
		internal static List<Pending> invokes = new List<Pending>(), destroyQueue = new List<Pending>();
		internal static List<string> sceneNames = new List<string>();
		internal static List<Action> builders = new List<Action>();
		internal static int pendingLevel = -1;
		internal static bool building;
		internal static GameObject mouseTarget;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static void Fail (Exception e)
		{
			EngineHost.Exceptions.Add(e);
			Debug.LogException(e);
		}

		// The most derived declaration named so (private included) with no parameter or one.
		internal static MethodInfo Method (Type type, string name, bool hasArg)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name, hasArg), out m))
				return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = mi.GetParameters().Length;
					if (mi.Name == name && n <= 1 && (m == null || n == (hasArg ? 1 : 0)))
						m = mi;
				}
			methods[(type, name, hasArg)] = m;
			return m;
		}

		// Calls a message; an IEnumerator result runs as a coroutine of mb. False when there is no such method.
		internal static bool Call (MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			object r;
			bool found = Call(mb, name, arg, hasArg, out r);
			if (r is IEnumerator)
				Coroutine.Start(mb, (IEnumerator)r);
			return found;
		}
		internal static bool Call (MonoBehaviour mb, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo m = Method(mb.GetType(), name, hasArg);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Fail(e);
			}
			return true;
		}

		static void Pass (string message, bool starting)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray()) {
				if (!mb.isLive || mb.IsDestroyed || mb.started != !starting)
					continue;
				mb.started = true;
				Call(mb, message, null, false);
			}
		}

		internal static void Frame (float dt)
		{
			Input.Apply();
			Time.frameCount++;
			Time.frameDt = dt;
			Time.real += dt;
			Time.now += dt * Time.timeScale;
			MonoBehaviour.all.RemoveAll(m => m.IsDestroyed);
			Pass("Start", true);
			// Nothing caps how many fixed steps one frame runs. With a fixedDeltaTime of 0.02,
			// Step(1f) gives 50 FixedUpdate passes, whereas Unity limits the catch-up through
			// Time.maximumDeltaTime.
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-5) {
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				Pass("FixedUpdate", false);
				PhysicsWorld.FixedStep(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Mouse();
			Pass("Start", true);
			Pass("Update", false);
			foreach (Pending p in invokes.ToArray())
				if (Time.time >= p.due && invokes.Remove(p) && !p.target.IsDestroyed)
					Call((MonoBehaviour)p.target, p.method, null, false);
			Coroutine.Resume(false);
			Pass("LateUpdate", false);
			Pass("OnGUI", false);
			Coroutine.Resume(true);
			foreach (Pending p in destroyQueue.ToArray())
				if (Time.time >= p.due && destroyQueue.Remove(p))
					DestroyNow(p.target);
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}

		// OnMouseDown / OnMouseDrag / OnMouseUp to the collider picked through every camera.
		static void Mouse ()
		{
			if (Input.down) {
				mouseTarget = PhysicsWorld.PickMouse(Input.mouse);
				if (mouseTarget != null)
					mouseTarget.SendEngineMessage("OnMouseDown", null);
			} else if (Input.held && mouseTarget != null)
				mouseTarget.SendEngineMessage("OnMouseDrag", null);
			if (Input.up) {
				if (mouseTarget != null)
					mouseTarget.SendEngineMessage("OnMouseUp", null);
				mouseTarget = null;
			}
		}

		internal static void Load (int index)
		{
			pendingLevel = -1;
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.tr.parentT == null && !go.keep && !go.isAsset)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = sceneNames[index];
			Time.levelStart = Time.now;
			building = true;
			try {
				builders[index]();
			} finally {
				building = false;
			}
			foreach (GameObject go in GameObject.All)
				if (go.tr.parentT == null)
					go.Refresh();
			foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
				if (mb.isLive && !mb.IsDestroyed)
					Call(mb, "OnLevelWasLoaded", index, true);
		}

		internal static void DestroyNow (Object o)
		{
			if (o == null)
				return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go == null && comp == null) {
				o.IsDestroyed = true;
				return;
			}
			if (comp is Transform) {
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			List<MonoBehaviour> mbs = new List<MonoBehaviour>();
			List<GameObject> tree = new List<GameObject>();
			if (go != null)
				Collect(go, tree, mbs);
			else if (comp is MonoBehaviour)
				mbs.Add((MonoBehaviour)comp);
			foreach (MonoBehaviour mb in mbs) {
				Coroutine.Stop(mb);
				if (mb.isLive) {
					mb.isLive = false;
					Call(mb, "OnDisable", null, false);
				}
			}
			foreach (MonoBehaviour mb in mbs)
				if (mb.awoken)
					Call(mb, "OnDestroy", null, false);
			if (comp != null) {
				comp.IsDestroyed = true;
				comp.go.comps.Remove(comp);
				return;
			}
			foreach (GameObject g in tree) {
				g.IsDestroyed = true;
				foreach (Component c in g.comps)
					c.IsDestroyed = true;
				GameObject.all.Remove(g);
			}
			if (go.tr.parentT != null)
				go.tr.parentT.children.Remove(go.tr);
			if (go == mouseTarget)
				mouseTarget = null;
		}

		static void Collect (GameObject go, List<GameObject> tree, List<MonoBehaviour> mbs)
		{
			tree.Add(go);
			foreach (Component c in go.comps)
				if (c is MonoBehaviour)
					mbs.Add((MonoBehaviour)c);
			foreach (Transform ch in go.tr.children)
				Collect(ch.go, tree, mbs);
		}
	}
}
