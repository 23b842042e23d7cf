using System;

[Serializable]
public class CatItem
{
    public int Id;
    public int IdRegion;
    /// <summary>
    /// 0 or -1 until the cat is first shown.
    /// </summary>
    public int UniqueId;
    public MyVector3 Position;
    public bool IsShowedLight;
}
