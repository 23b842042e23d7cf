/*
 * Serializable pair of a capsule's index and its position.
 */
using System;

[Serializable]
public struct CapsuleItem
{
    public int Index;
    public MyVector3 Position;
}
