// Stand-in for the Unity engine (not the engine): AudioSource and AudioClip (no sound; calls are recorded).
namespace UnityEngine {
	public class AudioClip : Object {
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) {
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			return c;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		float vol = 1f;

		// Recorded for tests: the clip of the last Play or PlayOneShot, how many there were, and a pause.
		public AudioClip lastPlayed;
		public int playCount;
		public bool paused;

		// Until the first Play, Stop or Pause, a playOnAwake source plays from its creation (or copy).
		bool touched, playing;
		float start = Time.realtimeSinceStartup, pausedAt;

		public float volume {
			get { return vol; }
			set { vol = Mathf.Clamp01(value); }
		}

		// Playing from Play until Stop or Pause, or until a non-looping clip has run its length (unscaled time).
		public bool isPlaying {
			get {
				if (!(touched ? playing : playOnAwake) || clip == null) return false;
				if (loop) return true;
				return Time.realtimeSinceStartup - start < clip.length;
			}
		}

		public void Play () {
			start = Time.realtimeSinceStartup - (paused ? pausedAt : 0f);
			paused = false;
			touched = playing = true;
			lastPlayed = clip;
			playCount++;
		}

		public void PlayOneShot (AudioClip clip) {
			lastPlayed = clip;
			playCount++;
		}

		public void Pause () {
			if (!isPlaying) return;
			pausedAt = Time.realtimeSinceStartup - start;
			paused = touched = true;
			playing = false;
		}

		public void Stop () {
			touched = true;
			playing = paused = false;
		}

		internal override void OnCloned () {
			base.OnCloned();
			if (!touched || playing) start = Time.realtimeSinceStartup;
		}
	}
}
