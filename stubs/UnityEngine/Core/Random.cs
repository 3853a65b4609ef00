// Stand-in for the Unity engine's Random (UnityEngine): seeded (env GAME_SEED, default 0) so runs repeat.
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random s_Rng = new System.Random(DefaultSeed());

		internal static int DefaultSeed() {
			int seed;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? seed : 0;
		}
		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		public static float value { get { return (float)s_Rng.NextDouble(); } }
		/// <summary>Integer in [min, max); min when max &lt;= min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		/// <summary>Float in [min, max].</summary>
		public static float Range(float min, float max) {
			if (max <= min) return min;
			float v = min + (float)s_Rng.NextDouble() * (max - min);
			return v > max ? max : v;
		}
		[Obsolete("Use Random.Range")]
		public static int RandomRange(int min, int max) { return Range(min, max); }
		[Obsolete("Use Random.Range")]
		public static float RandomRange(float min, float max) { return Range(min, max); }
	}
}
