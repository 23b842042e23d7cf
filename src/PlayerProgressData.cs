using System;
using System.Collections.Generic;

/// <summary>
/// OpenedCatsInRegion and NumberOfOpenedCatsInRegion start null, so PlayerProgressDataWrapper can tell a new save from
/// an older one that only has the per-region counts.
/// </summary>
[Serializable]
public class PlayerProgressData
{
    public List<RegionInfo> OpenedCatsInRegion;
    public List<int> NumberOfOpenedCatsInRegion;
    public List<CountBoughtCats> CountOfBoughtCatsForMoney;
    public List<int> CountOfBoughtCats = new List<int>();
    public List<TypeTutorialScenario> PassedTutorialScenarios;
    public List<ImprovementData> improvements = new List<ImprovementData>();
    public List<int> LevelsOfUniverses = new List<int>();
    public int NewActiveUniverse;
    public int NewIndexCapsule;
    public int NewIndexStoreBox;
    public int MergeCount;
}
