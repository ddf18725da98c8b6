using UnityEngine;

namespace App
{
	/// <summary>
	/// Thin wrappers over UnityEngine.Random, so they share its global state with every other
	/// caller.
	/// </summary>
	public class RandomValue
	{
		/// <summary>
		/// 乱数のシード値をセットします
		/// </summary>
		/// <param name="seed">Seed.</param>
		public static void SetSeed(int seed)
		{
			// Seeding resets the global sequence for every caller, not only users of this class.
			Random.seed = seed;
		}


		/// <summary>
		/// 乱数 min から max 未満の整数値
		/// </summary>
		public static int Range(int min, int max)
		{
			// The integer overload excludes max: Range(1, 7) gives 1 to 6.
			return Random.Range(min,max);
		}


		/// <summary>
		/// 乱数 min から max の範囲の実数値
		/// </summary>
		public static float Range(float min, float max)
		{
			// The float overload can return max itself.
			return Random.Range(min,max);
		}



	}
}
