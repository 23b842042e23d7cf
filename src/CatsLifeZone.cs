using UnityEngine;

/// <summary>
/// The part of the board where cats, capsules and store boxes live, in world units.
/// </summary>
public static class CatsLifeZone
{
    private static readonly Vector2 minPoint = new Vector2(-2.2f, -3.2f);
    private static readonly Vector2 maxPoint = new Vector2(2.2f, 1.8f);

    public static Vector2 GetMinPointOfCatsLifeZone
    {
        get { return minPoint; }
    }

    public static Vector2 GetMaxPointOfCatsLifeZone
    {
        get { return maxPoint; }
    }

    public static Vector2 GetCenterOfZone
    {
        get { return (minPoint + maxPoint) / 2; }
    }

    public static Vector2 GetRandomVector2
    {
        get { return new Vector2(Random.Range(minPoint.x, maxPoint.x), Random.Range(minPoint.y, maxPoint.y)); }
    }
}
