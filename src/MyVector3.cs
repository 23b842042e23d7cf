using System;
using UnityEngine;

/// <summary>
/// A saved position. It is a class, so a position that was never set is null.
/// </summary>
[Serializable]
public class MyVector3
{
    public float x;
    public float y;
    public float z;

    public MyVector3()
    {
    }

    public MyVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3 SetY(float value)
    {
        return new Vector3(x, value, z);
    }

    public static implicit operator Vector3(MyVector3 value)
    {
        return new Vector3(value.x, value.y, value.z);
    }

    public static implicit operator MyVector3(Vector3 value)
    {
        return new MyVector3(value.x, value.y, value.z);
    }
}
