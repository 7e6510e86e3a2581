/*
 * Wraps one lazily created shared Random that draws floats and ints from half-open ranges.
 */
using System;

namespace ChainReactionSDK.Utils
{
	public class cMath
	{
		static Random _random;
		public static float RandRange(float from, float to)
		{
			if(_random == null)
				_random = new Random();
			// Both bounds are multiplied by 1000 and truncated, so results step by 0.001. For
			// example, 0.5 to 1.2 draws from 500 to 1199.
			return _random.Next((int)(from * 1000.0f),(int)(to * 1000.0f)) / 1000.0f;
		}
		
		public static int RandRange(int from, int to)
		{
			if(_random == null)
				_random = new Random();
			return _random.Next(from, to);
		}
	}
}
