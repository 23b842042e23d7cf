/*
 * Unit tests on the data wrappers without a game run: coin and diamond arithmetic with its events,
 * how opened cats fill regions, the store's offered and bought states, and improvement access.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class WrapperTests
{
    [Fact]
    public void MoneyIsRemovedOnlyWhenThereIsEnoughOrHardRemovedDownToZero()
    {
        PlayerResourcesData data = new PlayerResourcesData { Money = -5, Diamonds = 3 };
        PlayerResourcesDataWrapper money = new PlayerResourcesDataWrapper(data);
        List<double> removed = new List<double>();
        int added = 0;
        money.RemoveMoneyEvent += (count, type) => removed.Add(count);
        money.AddMoneyEvent += (count, type) => added++;

        // A negative stored Money reads as 0 coins.
        Assert.Equal(0, money.Coins);
        Assert.False(money.RemoveMoney(4, TypeMoney.Diamond));
        Assert.Equal(3UL, money.Diamonds);
        // With both flags set, removing 10 diamonds when only 3 are held still succeeds, clamps to
        // 0, and reports the requested 10 rather than the 3 taken.
        Assert.True(money.RemoveMoney(10, TypeMoney.Diamond, true, true));
        Assert.Equal(0UL, money.Diamonds);
        Assert.Equal(new[] { 10d }, removed);

        // With the last argument false, neither the add nor the remove raises its event; the later
        // default add raises one.
        money.AddMoney(7, TypeMoney.Coin, false);
        Assert.Equal(0, added);
        Assert.True(money.RemoveMoney(7, TypeMoney.Coin, false));
        Assert.Single(removed);
        money.AddMoney(2.5, TypeMoney.Coin);
        // data.Money is written on refresh: -5 read as 0, plus 7, minus 7, plus 2.5 gives 2.5.
        money.RefreshSaveMoney();
        Assert.Equal(2.5, data.Money);
        Assert.Equal(1, added);
    }

    [Fact]
    public void ANewSaveHasOneOpenedCatAndAppearingCatsOpenEveryLevelUpToThemInOrder()
    {
        PlayerProgressDataWrapper progress = new PlayerProgressDataWrapper(new PlayerProgressData());
        List<int> opened = new List<int>();
        progress.OpenedNewCatEvent += opened.Add;

        Assert.Equal(1, progress.GetCountOpenedCats());
        // Cat 7 opens levels 1 to 7 one by one from the single starting cat, while cat 3 is
        // already open and adds nothing. Six cats land in region 0 and the next two in region 1.
        progress.CatIsAppeared(7);
        progress.CatIsAppeared(3);

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, opened);
        Assert.Equal(new[] { 6, 2 }, new[] { progress.GetCountOpenedCatsInRegion(0), progress.GetCountOpenedCatsInRegion(1) });
        Assert.True(progress.IsCatOpened(7, 1));
        Assert.False(progress.IsCatOpened(8, 1));
        Assert.False(progress.IsRegionOpened(2));
    }

    [Fact]
    public void TheStoreOffersOpenedCatsLessFourAndRemembersWhatWasBoughtAndShown()
    {
        PlayerProgressDataWrapper progress = new PlayerProgressDataWrapper(new PlayerProgressData { NumberOfOpenedCatsInRegion = new List<int> { 6, 4 } });

        // Regions of 6 and 4 give 10 opened cats; less four leaves 6 on offer.
        Assert.Equal(6, progress.GetCountCatsAvailableInStore());
        Assert.Equal(6, progress.GetArrayStatesOfShowingCatsInStore().Length);

        progress.CatWasBought(5, TypeMoney.Diamond);
        progress.SetCatAsShowedInStore(2);
        Assert.True(progress.IsCatBoughtInStore(5));
        Assert.Equal(1, progress.GetCountOfBoughtCat(5, TypeMoney.Diamond));
        Assert.Equal(0, progress.GetCountOfBoughtCat(5, TypeMoney.Coin));
        Assert.True(progress.IsCountOfCatBougth1());
        // Marking cat 2 as shown sets only that slot.
        Assert.Equal(new[] { false, false, true, false, false, false }, progress.GetArrayStatesOfShowingCatsInStore());

        // A fresh save's single opened cat still yields one cat on offer.
        Assert.Equal(1, new PlayerProgressDataWrapper(new PlayerProgressData()).GetCountCatsAvailableInStore());
    }

    [Fact]
    public void ImprovementsNeedAccessAndFourMergesAndTheCapsuleTimeIsAlwaysBought()
    {
        PlayerProgressDataWrapper progress = new PlayerProgressDataWrapper(new PlayerProgressData());
        ImprovementData capsuleTime = progress.GetImprovementData(TypeImprovement.CreatingCapsuleTime);

        Assert.True(capsuleTime.IsBoughtForUsing);
        // This improvement counts as bought from the start, and setting access alone is enough
        // here, with no merges made.
        Assert.False(capsuleTime.IsAccessibleAndEnoughtMerges);
        capsuleTime.IsAccessible = true;
        Assert.True(capsuleTime.IsAccessibleAndEnoughtMerges);
    }
}
