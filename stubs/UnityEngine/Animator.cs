// Stand-in for the Unity engine (not the engine): Animator with parameters and a current state set by Play (never in transition).
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		public float speed = 1f;
		// The current state's name (set by Play; null until then).
		public string currentState;
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		T Get<T> (string name) {
			object v;
			return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}

		public void SetBool (string name, bool value) { parameters[name] = value; }
		public bool GetBool (string name) { return Get<bool>(name); }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return Get<float>(name); }
		public void SetInteger (string name, int value) { parameters[name] = value; }
		public int GetInteger (string name) { return Get<int>(name); }
		// A trigger is a bool that stays set until reset (GetBool reads it).

		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo(currentState); }
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo(null); }
		public bool IsInTransition (int layerIndex) { return false; }

		internal override void OnCloned () {
			base.OnCloned();
			parameters = new Dictionary<string, object>(parameters);
		}
	}

	public struct AnimatorStateInfo {
		readonly string state;

		internal AnimatorStateInfo (string state) { this.state = state; }

		// Matches "name" or "Layer.name".
		public bool IsName (string name) {
			return state != null && name != null && (state == name || state.EndsWith("." + name) || name.EndsWith("." + state));
		}
	}
}
