// Stand-in for Unity's Random (not Unity's code): one generator seeded from the clock, reseeded by InitState.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed)
		{
			// Seeds give System.Random's sequence, unlike Unity's generator.
			rng = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

		// Min included, max included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Min included, max excluded (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			return min < max ? min + rng.Next(max - min) : max + 1 + rng.Next(min - max);
		}
	}
}
