// Stand-in for the Unity engine (not the engine): Random, seeded through Random.seed.
namespace UnityEngine {
	public static class Random {
		static int s;
		static System.Random rng = new System.Random(0);

		public static int seed {
			get { return s; }
			set { s = value; rng = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// Float range: max included.
		public static float Range (float min, float max) { return min + (max - min) * value; }

		// Int range: max excluded.
		public static int Range (int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
