/*
 * Each method returns a copy with one component replaced. Vectors and colors are structs passed by
 * value, so the caller's variable is unchanged.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static Vector2 SetX(this Vector2 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector2 SetY(this Vector2 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 SetY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }

    /// <summary>
    /// Replaces the alpha rather than scaling it.
    /// </summary>
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
