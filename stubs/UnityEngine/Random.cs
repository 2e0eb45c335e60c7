// Stand-in for Unity's UnityEngine.Random, on System.Random: Range(int, int) excludes max, the
// float version includes it; InitState(seed) makes a run repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// Next() is 0..int.MaxValue-1, so t is 0..1 with both ends included.
			double t = rng.Next() / (double)(int.MaxValue - 1);
			return (float)(min + t * (max - min));
		}
	}
}
