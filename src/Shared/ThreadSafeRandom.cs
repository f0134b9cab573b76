/*
 * Gives each thread its own Random, seeded once from a shared generator under a lock. Instances
 * carry no state, so creating one per call still draws from the calling thread's generator.
 */
using System;

namespace Shared
{
	public class ThreadSafeRandom
	{
		private static readonly Random _global = new Random();
		/// <summary>
		/// ThreadStatic gives every thread its own copy of this field, and each copy starts null.
		/// </summary>
		[ThreadStatic] private static Random _local;

		private static Random Local
		{
			get {
				if (_local == null) {
					int seed;
					lock (_global) {
						seed = _global.Next();
					}
					_local = new Random(seed);
				}
				return _local;
			}
		}

		public int Next()
		{
			return Local.Next();
		}
			
		/// <summary>
		/// The result is at least 0 and below maxValue; a maxValue of 0 returns 0.
		/// </summary>
		public int Next(int maxValue)
		{
			return Local.Next(maxValue);
		}
			
		public int Next(int minValue, int maxValue)
		{			
			return Local.Next(minValue, maxValue);
		}
	}
}
