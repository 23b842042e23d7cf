using System;

[Serializable]
public class PlayerStatisticData
{
    public bool IsComicsShown;
    public bool IsFirstPlay;
    public int CountSessions;
    public int CountOpenedCatsShop;
    public int CountOpenedUpgradeShop;
    public int CountGlobalTappedCats;
    public int CountGotX2Effect;
    public ulong SpendedCoins;
    public ulong SpendedDiamond;
    public ulong SpentDiamondForAllGame;

    /// <summary>
    /// Counts the session and starts the per-session counters over; the all-game ones are kept.
    /// </summary>
    public void NewSession()
    {
        CountSessions++;
        CountGotX2Effect = 0;
        SpendedCoins = 0;
        SpendedDiamond = 0;
    }
}
