/*
 * A serializable store box record holding its index, cat id, region and position.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreBoxItem {

    public Int32 Index;
    public Int32 IdCat;
    public Int32 IdRegion;
    public MyVector3 Position;
}
