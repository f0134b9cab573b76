/*
 * Lazily creates one shared instance per type argument, using double-checked locking.
 */
using System;

namespace Shared
{
	public class ThreadSafeSingleton<T> where T : new()
	{
		private static object lockObject = new object();      // Lock Object for Thread Safety
		private static T mInstance;                           // Singleton Instance
		public static T Instance                              // Singleton Instance Interface
		{
			get
			{
				// The first check skips the lock once the instance exists. The second check,
				// inside the lock, stops two threads that both saw null from building two
				// instances.
				if (null == mInstance)                              // CHECK
				{
					lock (lockObject)                               // LOCK
					{
						if (null == mInstance)                    // RE CHECK
						{
							// For a reference type, default(T) is null, so Activator builds the
							// instance. For a value type, mInstance is never null, so the getter
							// returns default(T) without reaching this line.
							mInstance = null == default(T) ? Activator.CreateInstance<T>() : default(T);
						}
					}
				}
				return mInstance;
			}
		}
	}
}
