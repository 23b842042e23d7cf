/*
 * Holds the player's spendable balances, along with the lists of placed cats, capsules and store
 * boxes. The constructor fills in null lists, clamps negative coins, starts the unique-id counter
 * at 1, and turns saved store boxes into cats when store boxes are unavailable. Coins and diamonds
 * then live in SDouble fields, and RefreshSaveMoney writes them back to the data object. Add and
 * remove calls raise the money events only when visual is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerResourcesDataWrapper {

    private readonly PlayerResourcesData playerResourcesData;

    public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData) {
        this.playerResourcesData = playerResourcesData;

        if (playerResourcesData.Capsules == null) playerResourcesData.Capsules = new List<CapsuleItem>();
        if (playerResourcesData.Cats == null) playerResourcesData.Cats = new List<CatItem>();
        if (playerResourcesData.StoreBoxes == null) playerResourcesData.StoreBoxes = new List<StoreBoxItem>();

        // A negative saved coin value resets to 0 before it is copied into sCoins.
        if (playerResourcesData.Money < 0) playerResourcesData.Money = 0;

        // A zero counter is raised to 1, so because GetNewUniqueIdOfCat post-increments, the first
        // id handed out is 1.
        if (playerResourcesData.CatUniqIdCounter == 0) playerResourcesData.CatUniqIdCounter = 1;

        // Each store box becomes a cat with the same cat id, region and position, with its light
        // shown, and the box list is emptied afterwards.
        if (!PlayerData.IsStoreBoxAvailable && playerResourcesData.StoreBoxes != null) {
            for (Int32 i = 0; i < playerResourcesData.StoreBoxes.Count; i++) {
                var storeBoxItem = playerResourcesData.StoreBoxes[i];
                CatItem cat = CreateNewCatItem(storeBoxItem.IdCat, storeBoxItem.IdRegion, storeBoxItem.Position, true);
                AddNewCat(cat);
            }

            playerResourcesData.StoreBoxes.Clear();
        }

        // From here on, balances change only in these fields until RefreshSaveMoney copies them
        // back.
        sCoins = playerResourcesData.Money;
        sDiamond = (Double)playerResourcesData.Diamonds;
    }

    public event Action CoinsPerSecondChangedEvent;

    public event Action<double, TypeMoney> AddMoneyEvent;
    public event Action<double, TypeMoney> RemoveMoneyEvent;

    private float coinsPerSecond;
    public float CoinsPerSecond {
        get { return coinsPerSecond; }
        set {
            // The value is scaled by the bonus factor when it is set, so the getter returns the
            // scaled rate. For example, setting 10 with a factor of 2 reads back 20.
            coinsPerSecond = value * PlayerData.GetBonusCoinFactor;
            CoinsPerSecondChangedEvent?.Invoke();
        }
    }

    public bool NoAds {
        get { return playerResourcesData.NoAds; }
        set { playerResourcesData.NoAds = value; }
    }

    public void RemoveAllCatsAndCapsules() {
        playerResourcesData.Cats.Clear();
        playerResourcesData.Capsules.Clear();
        playerResourcesData.StoreBoxes.Clear();
    }

    public CatItem CreateNewCatItem(int idCat, int idRegionOfCat, Vector3 position, bool isShowedLight = true) {
        CatItem cat = new CatItem();
        cat.Id = idCat;
        cat.IdRegion = idRegionOfCat;
        cat.Position = position;
        cat.IsShowedLight = isShowedLight;

        return cat;
    }

    #region Money
    private SDouble sCoins;
    private SDouble sDiamond; 

    /// <summary>
    /// For coins, the balance is replaced by its absolute value after adding, so 5 plus -8 ends at
    /// 3. Diamonds get no such step.
    /// </summary>
    public void AddMoney(Double count, TypeMoney typeGoods, Boolean visual = true) {
        switch (typeGoods) {
            case TypeMoney.Coin:
                sCoins += count;
                sCoins = Math.Abs((Double)sCoins);
                break;
            case TypeMoney.Diamond:
                sDiamond += count;
                break;
        }

        if (AddMoneyEvent != null) {
            if (visual) {
                AddMoneyEvent(count, typeGoods);
            }
        }
    }

    /// <summary>
    /// With hardRemove, the balance check is skipped and the result is clamped at zero. Otherwise
    /// the call returns false and changes nothing when the balance is short.
    /// </summary>
    public Boolean RemoveMoney(Double count, TypeMoney typeGoods, Boolean visual = true, Boolean hardRemove = false) {
        if (hardRemove) {
            HardRemoveMoney(count, typeGoods, visual);
            return true;
        }

        if (!IsEnoughtMoneyForRemove(count, typeGoods)) {
            return false;
        }

        switch (typeGoods) {
            case TypeMoney.Coin:
                sCoins -= count;
                break;
            case TypeMoney.Diamond:
                sDiamond -= count;
                break;
        }
        
        if (RemoveMoneyEvent != null) {
            if (visual) {
                RemoveMoneyEvent(count, typeGoods);
            }
        }
        return true;
    }

    private void HardRemoveMoney(Double count, TypeMoney typeGoods, Boolean visual = true) {
        switch (typeGoods) {
            case TypeMoney.Coin:
                sCoins -= count;
                if (sCoins <= 0) {
                    sCoins = 0;
                }
                break;
            case TypeMoney.Diamond:
                sDiamond -= count;
                if (sDiamond <= 0) {
                    sDiamond = 0;
                }
                break;
        }

        if (RemoveMoneyEvent != null) {
            if (visual) {
                RemoveMoneyEvent(count, typeGoods);
            }
        }
    }

    /// <summary>
    /// An unhandled money type returns false.
    /// </summary>
    public Boolean IsEnoughtMoneyForRemove(Double count, TypeMoney typeGoods) {
        switch (typeGoods) {
            case TypeMoney.Coin:
                return sCoins >= count;
            case TypeMoney.Diamond:
                return sDiamond >= count;
        }

        return false;
    }

    public Double Coins { get { return sCoins; } }
    /// <summary>
    /// The diamond balance is truncated toward zero into a whole UInt64.
    /// </summary>
    public UInt64 Diamonds { get { return (UInt64)(Double)sDiamond; } }

    /// <summary>
    /// Must be called for in-memory balance changes to reach the saved data object.
    /// </summary>
    public void RefreshSaveMoney() {
        playerResourcesData.Diamonds = (UInt64)(Double)sDiamond;
        playerResourcesData.Money = sCoins;
    }
    #endregion



    #region StoreBox
    public void AddNewStoreBox(StoreBoxItem storeBoxItem) { playerResourcesData.StoreBoxes.Add(storeBoxItem); }

    /// <summary>
    /// Returns the first box with that index, or null if there is none. withRemove deletes every
    /// box sharing the index.
    /// </summary>
    public StoreBoxItem GetStoreBox(Int32 index, Boolean withRemove = false) {
        StoreBoxItem getedStoreBoxItem = playerResourcesData.StoreBoxes.FirstOrDefault(x => x.Index == index);

        if (withRemove) {
            playerResourcesData.StoreBoxes.RemoveAll(x => x.Index == index);
        }

        return getedStoreBoxItem;
    }

    public StoreBoxItem[] GetStoreBoxArray() { return playerResourcesData.StoreBoxes.ToArray(); }

    /// <summary>
    /// An empty list returns a new box with Index -1 instead of null. Random.Range with ints
    /// excludes the upper bound, so any stored box can be picked.
    /// </summary>
    public StoreBoxItem GetRandomStoreBoxItem() {
        if (playerResourcesData.StoreBoxes.Count == 0) {
            return new StoreBoxItem() { Index = -1 };
        }
        return playerResourcesData.StoreBoxes[UnityEngine.Random.Range(0, playerResourcesData.StoreBoxes.Count)];
    }

    public Int32 GetCountStoreBox { get { return playerResourcesData.StoreBoxes.Count; } }
    #endregion

    #region Capsule
    public void AddNewCapsule(CapsuleItem capsule) { playerResourcesData.Capsules.Add(capsule); }

    /// <summary>
    /// Same lookup-and-remove rules as GetStoreBox, applied to capsules.
    /// </summary>
    public CapsuleItem GetCapsule(Int32 index, Boolean withRemove = false) {
        CapsuleItem getedCapsuleItem = playerResourcesData.Capsules.FirstOrDefault(x => x.Index == index);

        if (withRemove) {
            playerResourcesData.Capsules.RemoveAll(x => x.Index == index);
        }

        return getedCapsuleItem;
    }

    public CapsuleItem[] GetCapsulesArray() { return playerResourcesData.Capsules.ToArray(); }

    /// <summary>
    /// An empty list returns a capsule with Index -1. Otherwise one is picked uniformly at random.
    /// </summary>
    public CapsuleItem GetRandomCapsuleItem() {
        if (playerResourcesData.Capsules.Count == 0) {
            return new CapsuleItem() { Index = -1 };
        }
        return playerResourcesData.Capsules[UnityEngine.Random.Range(0, playerResourcesData.Capsules.Count)];
    }
    #endregion

    #region Cat
    public Int32 GetCountCatsByRegion(Int32 idRegion) {
        Int32 count = 0;

        for (Int32 i = 0; i < playerResourcesData.Cats.Count; i++) {
            if (playerResourcesData.Cats[i].IdRegion == idRegion) {
                count++;
            }
        }

        return count;
    }

    public Int32 GetCountCapsules { get { return playerResourcesData.Capsules.Count; } }
    
    public void AddNewCat(CatItem cat) { playerResourcesData.Cats.Add(cat); }
    public void RemoveCat(CatItem cat) { playerResourcesData.Cats.Remove(cat); }
    public void RemoveAllCatsInRegion(Int32 idRegion) { playerResourcesData.Cats.RemoveAll(x => x.IdRegion == idRegion); }
    public CatItem[] GetCatsInRegion(Int32 idRegion) { return playerResourcesData.Cats.Where(x => x.IdRegion == idRegion).ToArray(); }
    public StoreBoxItem[] GetStoreBoxesInRegion(Int32 idRegion) { return playerResourcesData.StoreBoxes.Where(x => x.IdRegion == idRegion).ToArray(); }
    public Int32 GetCountCatsById(Int32 idCat) { return playerResourcesData.Cats.Count(x => x.Id == idCat); }

    public Int32 GetCountStoreBoxesByRegion(Int32 idRegion) {
        Int32 count = 0;

        for (Int32 i = 0; i < playerResourcesData.StoreBoxes.Count; i++) {
            if (playerResourcesData.StoreBoxes[i].IdRegion == idRegion) {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Joins the region's cat ids with " | ", for example "3 | 3 | 7". If the region has no cats,
    /// the result is an empty string.
    /// </summary>
    public String GetListOfIdCatsInRegion(Int32 idRegion) {
        return string.Join(" | ", playerResourcesData.Cats
            .Where(x => x.IdRegion == idRegion)
            .Select(x => x.Id.ToString())
            .ToArray());
    }

    /// <summary>
    /// Returns the current counter and then increments it in the saved data.
    /// </summary>
    public int GetNewUniqueIdOfCat { get { return playerResourcesData.CatUniqIdCounter++; } }
    #endregion
}
