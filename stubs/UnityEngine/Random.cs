// Stand-in for UnityEngine.Random: random numbers from a System.Random.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random generator = new System.Random();

		// 0..1, both ends included.
		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min up to max, max excluded; min itself when the range is empty.
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}
}
