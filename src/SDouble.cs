using System;

/// <summary>
/// A balance kept as a plain double.
/// </summary>
[Serializable]
public struct SDouble
{
    private double value;

    public SDouble(double value)
    {
        this.value = value;
    }

    public static implicit operator double(SDouble value)
    {
        return value.value;
    }

    public static implicit operator SDouble(double value)
    {
        return new SDouble(value);
    }
}
