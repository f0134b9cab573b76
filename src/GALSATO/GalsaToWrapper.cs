/*
 * Declares two integer constants and a storage record whose byte arrays start out null.
 */
namespace GALSATO
{
    static class Constants
    {
        public const int STRG_NUM = 20;
        public const int STRG_BUF_LEN = 8;
    }

    public struct DATA_STRG
    {
        public byte[]   acStorage;
        public bool     bActive;
        public byte[]   acGarbage;
    }
}
