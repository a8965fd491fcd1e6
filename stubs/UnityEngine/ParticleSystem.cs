// Stand-in for the Unity engine (not the engine): ParticleSystem (no particles; emissions are counted).
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float duration = 5f;
		public bool loop;
		public bool playOnAwake = true;
		// Recorded for tests: particles asked for by Emit.
		public int emitted;

		// Until the first Play or Stop, a playOnAwake system plays from its creation (or copy).
		bool touched, playing;
		float start = Time.time;

		public bool isPlaying { get { return IsAlive(); } }

		public void Play () {
			touched = playing = true;
			start = Time.time;
		}

		public void Stop () { touched = true; playing = false; }

		public void Emit (int count) { emitted += count; }

		// Alive while playing and, unless looping, until duration has passed since Play (scaled time).
		public bool IsAlive () { return (touched ? playing : playOnAwake) && (loop || Time.time - start < duration); }

		internal override void OnCloned () {
			base.OnCloned();
			emitted = 0;
			if (!touched || playing) start = Time.time;
		}
	}
}
