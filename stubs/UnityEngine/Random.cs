// Stand-in for the Unity engine (UnityEngine), not the engine: random numbers from a seeded
// System.Random; setting seed starts the sequence again.
namespace UnityEngine
{
	public static class Random
	{
		const int DefaultSeed = 0;

		static int s_seed = DefaultSeed;
		static System.Random s_random = new System.Random(DefaultSeed);

		internal static void Reset() { seed = DefaultSeed; }

		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		// In [0, 1].
		public static float value { get { return (float)s_random.NextDouble(); } }

		// In [min, max].
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// In [min, max), or min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
