/*
 * Item property kinds; NONE is zero, the others coded 1 to 3.
 */
namespace Shared
{
    public enum eItemPropertyType
    {
        NONE                    = 0,
        ENCHANT_PROPERTY        = 1,
        LEVEL_PROPERTY          = 2,
        EXPERIENCE_PROPERTY     = 3
    }
}
