/*
 * Identifies an item by index and seq; validate requires both to be positive, so the default (0,
 * 0) is invalid.
 */
namespace Shared
{
    public struct ItemIdentifier
    {
        public int  index;
        public long seq;

        // 정상적인 아이디인가
        public bool validate()
        {
            return index > 0 && seq > 0;
        }

        // 복사
        public void CopyFrom(ItemIdentifier _src)
        {
            this.index = _src.index;
            this.seq = _src.seq;
        }
    }
}
