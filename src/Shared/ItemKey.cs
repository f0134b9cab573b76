/*
 * Composite key of a character code and two byte codes, with equality, hashing and lexicographic
 * ordering, so it can serve as a dictionary key or be sorted. The all-zero key acts as a null
 * value.
 */
using UnityEngine;

namespace Shared
{
    public struct ItemKey
    {
        public int char_code;
        public byte preset_code;
        public byte equip_code;

        public ItemKey(int c, byte p, byte e)
        {
            char_code = c;
            preset_code = p;
            equip_code = e;
        }

        /// <summary>
        /// All-zero key; Validate returns false for it.
        /// </summary>
        static public ItemKey nullObject = new ItemKey(0, 0, 0);

        public bool Validate()
        {
            // Bytes cannot be negative, so preset and equip fail only at zero.
            return (char_code > 0 && preset_code > 0 && equip_code > 0);
        }

        public override bool Equals(object obj)
        {
            return (this.char_code == ((ItemKey)obj).char_code && this.preset_code == ((ItemKey)obj).preset_code && this.equip_code == ((ItemKey)obj).equip_code);
        }

        public override int GetHashCode()
        {
            // Packs the codes into one int: (1, 2, 3) gives 65536 + 512 + 3 = 66051.
            return (this.char_code << 16 | this.preset_code << 8 | this.equip_code);
        }

        /// <summary>
        /// Compares char_code first, then preset_code, then equip_code: (1, 2, 9) &lt; (1, 3, 0) is
        /// true because preset decides.
        /// </summary>
        static public bool operator <(ItemKey lhs, ItemKey rhs)
        {
            if (lhs.char_code < rhs.char_code)
            {
                return true;
            }
            else if (lhs.char_code == rhs.char_code)
            {
                if (lhs.preset_code < rhs.preset_code)
                {
                    return true;
                }
                else if (lhs.preset_code == rhs.preset_code)
                {
                    if (lhs.equip_code < rhs.equip_code)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of &lt;; equal keys give false for both.
        /// </summary>
        static public bool operator >(ItemKey lhs, ItemKey rhs)
        {
            if (lhs.char_code > rhs.char_code)
            {
                return true;
            }
            else if (lhs.char_code == rhs.char_code)
            {
                if (lhs.preset_code > rhs.preset_code)
                {
                    return true;
                }
                else if (lhs.preset_code == rhs.preset_code)
                {
                    if (lhs.equip_code > rhs.equip_code)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as Equals, but without boxing or a cast.
        /// </summary>
        static public bool operator ==(ItemKey lhs, ItemKey rhs)
        {
            return lhs.char_code == rhs.char_code && lhs.preset_code == rhs.preset_code && lhs.equip_code == rhs.equip_code;
        }

        static public bool operator !=(ItemKey lhs, ItemKey rhs)
        {
            return lhs.char_code != rhs.char_code || lhs.preset_code != rhs.preset_code || lhs.equip_code != rhs.equip_code;
        }
    }
}
