/*
 * Serializable counts of one cat bought for coins and for diamonds, plus a store flag.
 */
using System;

[Serializable]
public class CountBoughtCats
{
    public int ForCoins;
    public int ForDiamonds;
    public bool IsShowedInStore;
}
