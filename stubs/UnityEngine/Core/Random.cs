// Stand-in for UnityEngine's Random (engine not rebuilt): seedable random numbers with Unity's ranges.
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				rng = new System.Random(value);
			}
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// Between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// From min up to but not including max (min if they are equal).
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return rng.Next(min, max);
			}
			return max == min ? min : rng.Next(max + 1, min + 1);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
					{
						return p;
					}
				}
			}
		}
	}
}
