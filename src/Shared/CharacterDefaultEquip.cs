/*
 * Pairs an equipment slot type with an item index, and lists default character codes.
 */
namespace Shared
{
    public struct CharacterDefaultEquipItem
    {
        public eEquipType equipCode;
        public int itemIndex;

    }

    public enum CharacterCode
    {
        DEFAULT_GIRL = 3001,
        DEFAULT_GUY = 3002,

    }


}
