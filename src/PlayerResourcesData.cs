/*
 * Saved wallet: coins as a double, diamonds as an unsigned count, the NoAds flag, and the owned
 * cats, capsules and store boxes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerResourcesData
{
    public double Money;
    public ulong Diamonds;
    public bool NoAds;
    public int CatUniqIdCounter;
    public List<CatItem> Cats;
    public List<CapsuleItem> Capsules;
    public List<StoreBoxItem> StoreBoxes;
}
