// Stand-in for UnityEngine.Random: random numbers from a System.Random that a seed makes repeatable.
namespace UnityEngine {
	public static class Random {
		static int currentSeed = System.Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		// Setting the seed restarts the sequence, so runs with one seed draw the same numbers.
		public static int seed {
			get { return currentSeed; }
			set { currentSeed = value; generator = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min up to max, max excluded; min itself when the range is empty.
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}
}
