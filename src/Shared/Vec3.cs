/*
 * Mutable three-float vector with a null-tolerant copy, a rounded distance helper and conversion
 * to a Unity vector.
 */
using System;

namespace Shared
{
    public class Vec3
    {
        public float x;
        public float y;
        public float z;

        public Vec3()
        {
            this.x = 0.0f;
            this.y = 0.0f;
            this.z = 0.0f;
        }

        public Vec3(float _x, float _y, float _z)
        {
            this.x = _x;
            this.y = _y;
            this.z = _z;
        }

        public void CopyFrom(Vec3 another)
        {
            // A null source leaves this vector unchanged instead of throwing.
            if (null == another)
            {
                return;
            }
            this.x = another.x;
            this.y = another.y;
            this.z = another.z;
        }

        public static float Length(Vec3 from, Vec3 to)
        {
            // Euclidean distance rounded to two decimals: from (0,0,0) to (3,4,0) gives 5, and
            // 1.23456 gives 1.23.
            return (float)Math.Round(Math.Sqrt(Math.Pow(from.x - to.x, 2) + Math.Pow(from.y - to.y, 2) + Math.Pow(from.z - to.z, 2)), 2);
        }

        // 엔진 벡터로
        public UnityEngine.Vector3 Cast()
        {
            return new UnityEngine.Vector3(x, y, z);
        }
    }
}
