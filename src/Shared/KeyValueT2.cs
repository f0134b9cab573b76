/*
 * A plain, mutable key-value pair struct with public fields.
 */
namespace Shared
{
    public struct KeyValueT2<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;

		public KeyValueT2(TKey key, TValue value)
        {
			Key = key;
            Value = value;
		}
    }
}
