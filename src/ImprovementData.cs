/*
 * Serializable progress of one improvement, keyed by Id, with its level, its merge count and its
 * state flags.
 */
using System;

[Serializable]
public class ImprovementData
{
    /// <summary>
    /// Merges an accessible improvement needs before it can be bought.
    /// </summary>
    private const int MergesForAccess = 4;

    public int Id;
    public int Level;
    public int Merges;
    public bool IsAccessible;
    public bool IsShowed;
    public bool WasTheFirstPurchase;
    public bool IsBoughtForUsing;
    public bool IsActive;

    public ImprovementData(int id)
    {
        Id = id;
    }

    public bool IsAccessibleAndEnoughtMerges
    {
        // Both conditions are needed: accessible with 3 merges gives false, and the fourth
        // AddMerge makes it true.
        get { return IsAccessible && Merges >= MergesForAccess; }
    }

    public void AddMerge()
    {
        Merges++;
    }

    public void HardSetLevel(int level)
    {
        // Sets the level directly, with no check against the maximum level.
        Level = level;
    }
}
