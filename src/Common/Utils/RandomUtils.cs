/*
 * Shares one System.Random. RandomInt includes max unless maxExclusive is set, so RandomBool's
 * RandomInt(0, 1) returns 0 or 1.
 */
using System;

namespace Common.Utils
{
	public class RandomUtils
	{
		private static readonly Random _random = new Random();

		public static int RandomInt(int min, int max, bool maxExclusive = false)
		{
		    max = maxExclusive ? max : max + 1;
			return _random.Next(min, max);
		}

		public static double RandomDouble()
		{
			return _random.NextDouble();
		}

		public static bool RandomBool()
		{
            return Convert.ToBoolean(RandomInt(0, 1));
		}
	}
}
