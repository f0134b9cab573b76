using System;

namespace Shared
{
	public class ThreadSafeRandom
	{
		private static readonly Random _global = new Random();
		[ThreadStatic] private static Random _local;

		public ThreadSafeRandom()
		{
			if (_local == null) {
				int seed;
				lock (_global) {
					seed = _global.Next();
				}
				_local = new Random(seed);
			}
		}
		
		public int Next()
		{
			return _local.Next();
		}
			
		public int Next(int maxValue)
		{
			return _local.Next(maxValue);
		}
			
		public int Next(int minValue, int maxValue)
		{			
			return _local.Next(minValue, maxValue);
		}
	}
}
