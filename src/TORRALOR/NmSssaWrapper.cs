/*
 * Binds functions of the native nmsssa library through P/Invoke, each using the cdecl calling
 * convention. The native side holds the values while managed code keeps only long handles: ctsvar
 * takes an int and returns a long, and every other per-value function accepts that long as
 * hHandle. For each of long, float and double there is a set, a get and two functions that take a
 * value of that type. Handles are given back through rlsvar, or all together through rlsvarall.
 */
using System.Runtime.InteropServices;

namespace TORRALOR
{
    /// <summary>
    /// In C#, long is always 64 bits, so handles and integer values cross as 64-bit integers on
    /// every platform; bool results use the default P/Invoke marshalling, a 4-byte integer where
    /// nonzero is true.
    /// </summary>
    public static class CTorraLorWrapper
    {
        // Common
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern long ctsvar(int type);

        // int
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setnvl(long hHandle, long value);

        /// <summary>
        /// Returns the value behind a handle as a long; the float and double groups below follow
        /// the same shape.
        /// </summary>
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern long getnvl(long hHandle);

        /// <summary>
        /// nvlad and nvlsu take a long alongside the handle and report back a bool.
        /// </summary>
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool nvlad(long hHandle, long value);

        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool nvlsu(long hHandle, long value);

        // float
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setfvl(long hHandle, float value);

        /// <summary>
        /// Reads the handle as a float, so it is meant to be paired with setfvl rather than the
        /// long setter.
        /// </summary>
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern float getfvl(long hHandle);

        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool fvlad(long hHandle, float value);

        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool fvlsu(long hHandle, float value);

        // double
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setdvl(long hHandle, double value);

        /// <summary>
        /// The double getter returns the value directly, so a failed read cannot be told apart from
        /// a real value through this signature.
        /// </summary>
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern double getdvl(long hHandle);

        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool dvlad(long hHandle, double value);

        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool dvlsu(long hHandle, double value);

        // Release
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern void rlsvar(long hHandle);

        /// <summary>
        /// Takes no handle, so it acts on every value at once; any long handle kept afterwards
        /// should not be passed back in.
        /// </summary>
        [DllImport("nmsssa", CallingConvention = CallingConvention.Cdecl)]
        public static extern void rlsvarall();

    }

    /// <summary>
    /// Only S_BYTE is numbered explicitly, so the rest count up from it: S_SHORT is 2, S_INT64 is
    /// 5, S_DOUBLE is 7 and S_UINT64 is 11.
    /// </summary>
    public enum NM_SECUREVAR_TYPE 
    {
        S_BYTE = 1,
        S_SHORT,
        S_INT,
        S_LONG,
        S_INT64,
        S_FLOAT,
        S_DOUBLE,

        S_USHORT,
        S_UINT,
        S_ULONG,
        S_UINT64
    }
}
