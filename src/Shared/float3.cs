/*
 * Defines small position structs: float3 holds x, y and z and measures straight-line distance, and
 * float4 pairs such a position with a separate distance value.
 */
using System;

namespace Shared
{
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        // 두 좌표 사이의 거리
        public float DistanceFrom(float3 target)
        {
            double dx = x - target.x;
            double dy = y - target.y;
            double dz = z - target.z;
            // Works in double before casting back to float. For example, (0,0,0) to (3,4,0) gives
            // sqrt(9+16) = 5.
            return (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2) + Math.Pow(dz, 2));
        }
    }

    public struct float4
    {
        public float3 pos;          // 위치
        public float d;             // 거리

        public float4(float _x, float _y, float _z, float _d)
        {
            pos.x = _x;
            pos.y = _y;
            pos.z = _z;
            d = _d;
        }

        /// <summary>
        /// Returns a copy of the position, since float3 is a struct.
        /// </summary>
        public float3 Pos()
        {
            return pos;
        }

        public float Distance()
        {
            return d;
        }
    }
}
