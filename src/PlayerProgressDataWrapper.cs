/*
 * Wraps saved player progress and repairs older save layouts when it is constructed. Opened cats
 * are stored as per-region lists and addressed by a global cat id, with six ids per region. A flat
 * list of per-cat purchase counters (CountOfBoughtCatsForMoney) grows alongside them, either when
 * a cat opens or on demand. Improvements are looked up by enum value and created when missing.
 * OpenedNewCatEvent fires once for each newly opened cat id, and LevelUniverseUppedEvent fires
 * whenever a universe level changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PlayerProgressDataWrapper {

    private readonly PlayerProgressData playerProgressData;

    public event Action<int> OpenedNewCatEvent;
    public event Action LevelUniverseUppedEvent;

    /// <summary>
    /// The order matters. FixShowedCatsInStore walks CountOfBoughtCatsForMoney, which
    /// InitCountOfBoughtCatsForMoney guarantees is non-null. The improvement loop relies on
    /// GetImprovementData creating any missing entries.
    /// </summary>
    public PlayerProgressDataWrapper(PlayerProgressData playerProgressData) {
        this.playerProgressData = playerProgressData;
        InitOpenedCatsRegion();
        InitCountOfBoughtCatsForMoney();
        FixShowedCatsInStore();
        if (playerProgressData.PassedTutorialScenarios == null) {
            playerProgressData.PassedTutorialScenarios = new List<TypeTutorialScenario>();
        }

        // After this loop the improvements list holds an entry for every TypeImprovement value,
        // because GetImprovementData appends any that are missing.
        TypeImprovement[] allImprovements = Enum.GetValues(typeof(TypeImprovement)).Cast<TypeImprovement>().ToArray();

        for (int i = 0; i < allImprovements.Length; i++) {
            ImprovementData improvementData = GetImprovementData(allImprovements[i]);
            // An accessible improvement receives four AddMerge calls on every construction.
            if (improvementData.IsAccessible) {
                SetImprovementAsFullAvailable(improvementData);
            }
            // Data that has a level but is not flagged accessible is treated as already bought:
            // all purchase flags are set, and it gets the same four merges.
            if (improvementData.Level > 0 && !improvementData.IsAccessible) {
                improvementData.IsAccessible = true;
                improvementData.WasTheFirstPurchase = true;
                improvementData.IsBoughtForUsing = true;
                SetImprovementAsFullAvailable(improvementData);
            }
            if (improvementData.WasTheFirstPurchase) {
                improvementData.IsShowed = true;
            }
        }


        // CreatingCapsuleTime is always marked as bought for use. It only gets extra merges when
        // IsAccessibleAndEnoughtMerges is false.
        ImprovementData creatingCapsuleTime = GetImprovementData(TypeImprovement.CreatingCapsuleTime);
        creatingCapsuleTime.IsBoughtForUsing = true;

        if (!creatingCapsuleTime.IsAccessibleAndEnoughtMerges) {
            SetImprovementAsFullAvailable(creatingCapsuleTime);
        }
    }

    private void SetImprovementAsFullAvailable(ImprovementData improvementData) {
        // The bounds 0..3 are inclusive, so AddMerge runs four times.
        for (int i = 0; i <= 3; i++) {
            improvementData.AddMerge();
        }
    }

    /// <summary>
    /// There are three cases. If both lists are null, this is a fresh start with one region holding
    /// one opened cat. If the region list is null or empty but the older per-region counts exist,
    /// one RegionInfo is rebuilt per count; for example, counts [6, 2] give regions with 6 and 2
    /// cats. Otherwise nothing changes.
    /// </summary>
    private void InitOpenedCatsRegion() {
        if (playerProgressData.OpenedCatsInRegion == null && playerProgressData.NumberOfOpenedCatsInRegion == null) {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(5) { regionInfo };
        }
        else if (playerProgressData.OpenedCatsInRegion == null || playerProgressData.OpenedCatsInRegion.Count == 0) {
            if (playerProgressData.NumberOfOpenedCatsInRegion != null) {
                playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(5);
                for (Int32 i = 0; i < playerProgressData.NumberOfOpenedCatsInRegion.Count; i++) {
                    playerProgressData.OpenedCatsInRegion.Add(new RegionInfo());
                    for (Int32 j = 0; j < playerProgressData.NumberOfOpenedCatsInRegion[i]; j++) {
                        playerProgressData.OpenedCatsInRegion[i].OpenedCats.Add(new OpenedCatInfo());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts the older list of coin purchase counts into CountBoughtCats entries with ForCoins
    /// copied. For example, [3, 0, 1] gives three entries with ForCoins 3, 0 and 1. This runs only
    /// when the new list is still null.
    /// </summary>
    private void InitCountOfBoughtCatsForMoney() {
        if (playerProgressData.CountOfBoughtCatsForMoney != null) {
            return;
        }

        playerProgressData.CountOfBoughtCatsForMoney = new List<CountBoughtCats>();
        for (Int32 i = 0; i < playerProgressData.CountOfBoughtCats.Count; i++) {
            CountBoughtCats cbc = new CountBoughtCats();
            cbc.ForCoins = playerProgressData.CountOfBoughtCats[i];
            playerProgressData.CountOfBoughtCatsForMoney.Add(cbc);
        }
    }

    /// <summary>
    /// Pre-increment returns the counter after increasing it, so a stored 0 hands out 1 first and
    /// the new value is kept in the saved data.
    /// </summary>
    public int GetNextIndexCapsule { get { return ++playerProgressData.NewIndexCapsule; } }
    public int GetNextIndexStoreBox { get { return ++playerProgressData.NewIndexStoreBox; } }

    private ImprovementData CreateImprovementData(TypeImprovement typeImprovement) {
        ImprovementData improvementData = new ImprovementData((Int32)typeImprovement);
        playerProgressData.improvements.Add(improvementData);
        return improvementData;
    }

    public ImprovementData GetImprovementData(TypeImprovement typeImprovement) {
        // The lookup compares the numeric enum value. A miss creates and stores a new entry, so
        // the result is never null.
        return playerProgressData.improvements.Find(x => x.Id == (Int32)typeImprovement) ?? CreateImprovementData(typeImprovement);
    }

    /// <summary>
    /// Opened cats form a contiguous run of ids starting at 0. An appearing cat opens every id from
    /// the current count up to idCat, in ascending order. For example, with 3 opened and idCat 5,
    /// countNewCats is 3, i runs 2, 1, 0, and ids 3, 4 and 5 are added to their database regions,
    /// each raising the event. Nothing happens when idCat is already below the count.
    /// </summary>
    public void CatIsAppeared(int idCat) {
        Int32 countOpenedCats = GetCountOpenedCats();
        Int32 countNewCats = idCat + 1 - countOpenedCats;

        if (countNewCats > 0) {
            for (int i = countNewCats - 1; i >= 0; i--) {
                Int32 idNewCat = idCat - i;
                var catDbItem = CatsAndUniversesDB.GetCatInfo(GetActualUniverse, idNewCat);
                AddNewCatInRegion(catDbItem.IdRegion);
                OpenedNewCatEvent?.Invoke(idNewCat);
            }
        }
    }

    /// <summary>
    /// A cat goes into an existing region when that index is opened; otherwise a new region is
    /// appended at the end. Each call also appends one purchase counter, which keeps the flat
    /// counter list growing with opened cats.
    /// </summary>
    public void AddNewCatInRegion(Int32 idRegion) {
        if (GetCountOpenedRegions > idRegion) {
            playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Add(new OpenedCatInfo());
        }
        else {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            playerProgressData.OpenedCatsInRegion.Add(regionInfo);
        }

        playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
    }

    public Int32 GetCountOpenedRegions { get { return playerProgressData.OpenedCatsInRegion.Count; } }
    /// <summary>
    /// Returns 0 for a region that is not opened yet, instead of indexing past the list.
    /// </summary>
    public Int32 GetCountOpenedCatsInRegion(Int32 idRegion) { return GetCountOpenedRegions <= idRegion ? 0 : playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count; }

    public Int32 GetCountOpenedCats() {
        Int32 allCats = 0;

        for (Int32 i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++) {
            allCats += GetCountOpenedCatsInRegion(i);
        }

        return allCats;
    }

    /// <summary>
    /// The store offers the opened cats minus four, clamped to at least 1 and at most the
    /// universe's cat count minus 2. For example, 10 opened in a 20-cat universe gives 6, and 3
    /// opened gives 1.
    /// </summary>
    public Int32 GetCountCatsAvailableInStore() {
        Int32 countOpenedCats = GetCountOpenedCats();
        var countCatsInUniverse = CatsAndUniversesDB.GetCountCatsInUniverse(GetActualUniverse);
        Int32 value = Mathf.Clamp(countOpenedCats - 4, 1, countCatsInUniverse - 2);
        return value;
    }

    /// <summary>
    /// Fixs CountOfBoughtCats after append new cats region.
    /// </summary>
    public bool[] GetArrayStatesOfShowingCatsInStore() {
        Int32 showedCatsCount = GetCountCatsAvailableInStore();

        // Pads the counter list to at least showedCatsCount + 1 entries before taking. For
        // example, with 4 entries and 6 shown, 3 are added, giving 7.
        if (playerProgressData.CountOfBoughtCatsForMoney.Count <= showedCatsCount) {
            FixCountOfBoughtCatsList(showedCatsCount - playerProgressData.CountOfBoughtCatsForMoney.Count + 1);
        }

        return playerProgressData.CountOfBoughtCatsForMoney
            .Select(x => x.IsShowedInStore)
            .Take(showedCatsCount)
            .ToArray();
    }

    public bool IsCatOpened(Int32 idCat, Int32 idCatRegion) {
        // A cat counts as opened when its region is open and idCat is at most the region's opened
        // count plus region * 6 - 1. For example, region 1 with 2 cats accepts ids up to 7, so ids
        // 6 and 7 qualify.
        Int32 countEmptyCatIndexNearby = idCatRegion * 6 - 1;
        return IsRegionOpened(idCatRegion) && !(playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count + countEmptyCatIndexNearby < idCat);
    }

    public bool IsRegionOpened(Int32 idRegion) { return GetCountOpenedRegions > idRegion; }

    public bool IsCatBoughtInStore(Int32 idCat) {
        // With six cats per region, idCat 13 maps to region 2, slot 1. An id in a region or slot
        // that is not open throws from the list indexer.
        Int32 idRegion = Mathf.FloorToInt(idCat / 6f);
        Int32 idCatInRegion = idCat - idRegion * 6;

        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsBoughtInStore;
    }

    public bool AreThereAnyNotBoughtTypeCatInStore() {
        // Uses its own bounds: the opened count minus five, from 1 up to the universe size minus
        // 1. The universe is read through PlayerData.PlayerProgressData.
        Int32 countCatsInStore = Mathf.Clamp(GetCountOpenedCats() - 5, 1, CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) - 1);

        for (Int32 i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++) {
            for (Int32 j = 0; j < playerProgressData.OpenedCatsInRegion[i].OpenedCats.Count; j++) {

                // Post-decrement checks the value before lowering it. With countCatsInStore 2,
                // only the first two opened cats are examined, and the third pass returns false.
                if (countCatsInStore-- < 1) {
                    return false;
                }

                if (!playerProgressData.OpenedCatsInRegion[i].OpenedCats[j].IsBoughtInStore) {
                    return true;
                }
            }
        }

        return false;
    }

    public bool IsCatShowedInWiki(Int32 idCat) {
        Int32 idRegion = Mathf.FloorToInt(idCat / 6f);
        Int32 idCatInRegion = idCat - idRegion * 6;

        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsShowedInWiki;
    }

    public void SetCatAsShowedInWiki(Int32 idCat) {
        Int32 idRegion = Mathf.FloorToInt(idCat / 6f);
        Int32 idCatInRegion = idCat - idRegion * 6;

        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsShowedInWiki = true;
    }

    /// <summary>
    /// Returns true as soon as any opened cat has not been seen in the wiki.
    /// </summary>
    public bool AreThereAnyNotShowedTypeCatInWiki() {
        for (Int32 i = 0; i < playerProgressData.OpenedCatsInRegion.Count; i++) {
            for (Int32 j = 0; j < playerProgressData.OpenedCatsInRegion[i].OpenedCats.Count; j++) {
                if (!playerProgressData.OpenedCatsInRegion[i].OpenedCats[j].IsShowedInWiki) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The list index is the universe id, so a universe counts as open when its id is below the
    /// list count.
    /// </summary>
    private bool IsUniverseOpened(Int32 idUniverse) { return idUniverse < playerProgressData.LevelsOfUniverses.Count; }
    public Int32 GetLevelUniversity(Int32 idUniverse) { return IsUniverseOpened(idUniverse) ? playerProgressData.LevelsOfUniverses[idUniverse] : 0; }

    /// <summary>
    /// An unopened id adds a new entry with level 1 as the next universe. The event fires in both
    /// branches.
    /// </summary>
    public void AddLevelToUniverse(Int32 idUniverse) {
        if (IsUniverseOpened(idUniverse)) {
            ++playerProgressData.LevelsOfUniverses[idUniverse];
        }
        else {
            playerProgressData.LevelsOfUniverses.Add(1);
        }

        LevelUniverseUppedEvent?.Invoke();
    }

    public Int32 GetActualUniverse { get { return playerProgressData.NewActiveUniverse; } }

    /// <summary>
    /// Resets to a single region holding one cat and empties the purchase counters. The event is
    /// raised with id 0 so listeners see the first cat again.
    /// </summary>
    public void ClearProgress() {
        playerProgressData.OpenedCatsInRegion.Clear();

        RegionInfo regionInfo = new RegionInfo();
        regionInfo.OpenedCats.Add(new OpenedCatInfo());
        playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(5) { regionInfo };

        playerProgressData.CountOfBoughtCatsForMoney.Clear();

        OpenedNewCatEvent?.Invoke(0);
    }

    /// <summary>
    /// Indexes the counter list directly, without the padding that GetCountOfBoughtCat does, so the
    /// list must already reach idCat.
    /// </summary>
    public bool IsShowedInStore(int idCat) {
        return playerProgressData.CountOfBoughtCatsForMoney[idCat].IsShowedInStore;
    }
    public void SetCatAsShowedInStore(int idCat) {
        playerProgressData.CountOfBoughtCatsForMoney[idCat].IsShowedInStore = true;
    }

    /// <summary>
    /// Marks as shown any cat already bought with either currency, so older saves keep their store
    /// visibility.
    /// </summary>
    private void FixShowedCatsInStore() {
        for (Int32 i = 0; i < playerProgressData.CountOfBoughtCatsForMoney.Count; i++) {
            CountBoughtCats cbc = playerProgressData.CountOfBoughtCatsForMoney[i];
            if (!cbc.IsShowedInStore) {
                cbc.IsShowedInStore = cbc.ForCoins != 0 || cbc.ForDiamonds != 0;
            }
        }
    }

    /// <summary>
    /// First grows the list so that idCat is a valid index. For example, with 3 entries and idCat
    /// 5, 3 entries are added. Any other TypeMoney value yields 0.
    /// </summary>
    public Int32 GetCountOfBoughtCat(int idCat, TypeMoney typeMoney) {
        if (playerProgressData.CountOfBoughtCatsForMoney.Count <= idCat) {
            FixCountOfBoughtCatsList(idCat - playerProgressData.CountOfBoughtCatsForMoney.Count + 1);
        }

        Int32 result = 0;

        switch (typeMoney) {
            case TypeMoney.Coin:
                result = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins;
                break;
            case TypeMoney.Diamond:
                result = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds;
                break;
        }
        return result;
    }

    /// <summary>
    /// Increments the counter for the chosen currency, then flags the cat's region slot as bought,
    /// using the same six-per-region mapping.
    /// </summary>
    public void CatWasBought(int idCat, TypeMoney typeMoney) {
        switch (typeMoney) {
            case TypeMoney.Coin:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins++;
                break;
            case TypeMoney.Diamond:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds++;
                break;
        }

        int idRegion = Mathf.FloorToInt(idCat / 6f);
        int idCatInRegion = idCat - idRegion * 6;

        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idCatInRegion].IsBoughtInStore = true;
    }

    private void FixCountOfBoughtCatsList(Int32 adding) {
        for (Int32 i = 0; i < adding; i++) {
            playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
        }
    }

    /// <summary>
    /// Sums coin and diamond purchases over all cats.
    /// </summary>
    private Int32 GetCountBoughtCat() {
        Int32 count = 0;

        for (Int32 i = 0; i < playerProgressData.CountOfBoughtCatsForMoney.Count; i++) {
            count += playerProgressData.CountOfBoughtCatsForMoney[i].ForCoins;
            count += playerProgressData.CountOfBoughtCatsForMoney[i].ForDiamonds;
        }

        return count;
    }

    public bool IsCountOfCatBougth3() { return GetCountBoughtCat() >= 3; }
    public bool IsCountOfCatBougth1() { return GetCountBoughtCat() == 1; }

    public bool IsTypeTutorialScenarioPassed(TypeTutorialScenario scenario) {
        return playerProgressData.PassedTutorialScenarios.Contains(scenario);
    }

    /// <summary>
    /// List.Add does not skip duplicates, so repeated calls raise GetCountPassedTutorialScenarios.
    /// </summary>
    public void SetTypeTutorialScenarioAsPass(TypeTutorialScenario scenario) { playerProgressData.PassedTutorialScenarios.Add(scenario); }
    public Int32 GetCountPassedTutorialScenarios() { return playerProgressData.PassedTutorialScenarios.Count; }

    public Int32 MergeCount {
        get { return playerProgressData.MergeCount; }
        set { playerProgressData.MergeCount = value; }
    }
}
