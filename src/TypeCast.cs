/*
 * Converts vectors and colours between the Shared types and Unity types by copying each component
 * across, in both directions for vectors and one way for colours.
 */
using UnityEngine;
using Shared;

public class TypeCast
{
    public static Vector3 Cast(Shared.Vec3 from)
    {
        return new Vector3(from.x, from.y, from.z);
    }

    public static UnityEngine.Color Cast(Shared.Color4 from)
    {
        return new UnityEngine.Color(from.r, from.g, from.b, from.a);
    }

    public static Shared.Vec3 Cast(Vector3 from)
    {
        return new Vec3(from.x, from.y, from.z);
    }
}
