// Stand-in for UnityEngine's Random (the engine is not here), over one System.Random.
namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random generator = new System.Random();
		static int seedValue;

		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				generator = new System.Random(value);
			}
		}

		// 0 to 1, both included.
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		// min to max, both included.
		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}

		// min included, max excluded (min when max <= min).
		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}
}
