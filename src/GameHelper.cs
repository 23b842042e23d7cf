using System;
using System.Globalization;

public static class GameHelper
{
    private static readonly string[] PriceSuffixes = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae" };

    /// <summary>
    /// Cats and store boxes of the region, and in region 0 also the capsules waiting there.
    /// </summary>
    public static int GetCountGameItemsByRegion(int idRegion)
    {
        int count = PlayerData.PlayerResourcesData.GetCountCatsByRegion(idRegion) + PlayerData.PlayerResourcesData.GetCountStoreBoxesByRegion(idRegion);
        if (idRegion == 0)
        {
            count += PlayerData.PlayerResourcesData.GetCountCapsules;
        }
        return count;
    }

    public static bool IsRegionFull(int idRegion)
    {
        return GetCountGameItemsByRegion(idRegion) >= Constants.MaxNumberOfObjectsInRegion;
    }

    /// <summary>
    /// Whole units; with shortForm, thousands and up get a suffix: 1500 shows as "1.5K".
    /// </summary>
    public static string FormatPrice(double value, bool shortForm = false)
    {
        int suffix = 0;
        while (shortForm && value >= 1000 && suffix < PriceSuffixes.Length - 1)
        {
            value /= 1000;
            suffix++;
        }

        return suffix == 0
            ? Math.Floor(value).ToString("0", CultureInfo.InvariantCulture)
            : value.ToString("0.##", CultureInfo.InvariantCulture) + PriceSuffixes[suffix];
    }
}
