/*
 * One cat's entry in the cats table, with region, name, scale, income and prices.
 */
using System;
using UnityEngine;

[Serializable]
public class CatDBItem
{
    public int Id;
    public int IdRegion;
    public string Name;
    public float ScaleFactor;
    public float CoinPerSecond;
    public double CoinsPrice;
    public int DiamondsPrice;

    public Sprite CatSprite
    {
        // Loads the sprite from Resources on every read, under "Cats/cat_" followed by the Id.
        get { return Resources.Load<Sprite>("Cats/cat_" + Id); }
    }
}
