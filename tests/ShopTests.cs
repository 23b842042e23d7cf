/*
 * Exercises the cats shop popup through its buy buttons: which cats it lists, what each currency
 * takes, the refusal popups, and the lab label that the first purchase reveals.
 */
using System.Linq;
using Xunit;

public class ShopTests
{
    private const string OpenShop = "call GuiController OpenCatsShopPopup";

    [Fact]
    public void TheShopOffersTheAvailableCatsForCoinsDiamondsOrAVideoAndTheyArriveInBoxes()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6]},Resources:{Money:100,Diamonds:6}}"))
        {
            var shows = GameRun.Shows(run.Play(OpenShop, "wait 1", "show", "tap BuyForCoinsButton 0", "wait 1", "show",
                OpenShop, "wait 1", "tap BuyForDiamondsButton 0", "wait 1", OpenShop, "wait 1", "tap BuyForVideoButton 0", "wait 1", "show"));
            Assert.Contains("popup CatsShopPopup(Clone)", shows[0]);
            // Six opened cats less four leaves two cats on offer.
            Assert.Equal(new[] { "text Name: Cat 1", "text Name: Cat 2" }, shows[0].Where(x => x.StartsWith("text Name")));
            // Cat 0 costs 20 coins (100 to 80) and 5 diamonds (6 to 1), and each purchase, the
            // video one included, adds one store box.
            Assert.Contains("text CoinsText: 80", shows[1]);
            Assert.Equal(1, GameRun.Count(shows[1], "sprite StoreBox(Clone)"));
            Assert.Contains("text DiamondsText:  1", shows[2]);
            Assert.Equal(3, GameRun.Count(shows[2], "sprite StoreBox(Clone)"));
            Assert.Equal(new[] { 0, 0, 1 }, run.Save["Resources"]["StoreBoxes"].Select(x => (int)x["IdCat"]));
        }
    }

    [Fact]
    public void TooLittleMoneyOrAFullRegionOpensItsPopupInstead()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6]},Resources:{Money:40,Diamonds:6}}"))
        {
            // Cat 1 costs more than the 40 coins and the 6 diamonds held, so each button opens its
            // shortfall popup and nothing is charged.
            var shows = GameRun.Shows(run.Play(OpenShop, "wait 1", "tap BuyForCoinsButton 1", "wait 1", "show",
                "call NoCoinsPopup PressNo", "wait 1", "tap BuyForDiamondsButton 1", "wait 1", "show"));
            Assert.Contains("popup NoCoinsPopup(Clone)", shows[0]);
            Assert.Contains("popup NoDiamondsPopup(Clone)", shows[1]);
            Assert.Contains("text CoinsText: 40", shows[1]);
            Assert.Empty(run.Save["Resources"]["StoreBoxes"]);
        }
        // Sixteen cats fill region 0, so buying opens NoRoomPopup, whose text names region 0 as
        // region 1.
        string fullRegionZero = string.Join(",", Enumerable.Range(0, 16).Select(x => GameRun.Cat(0, x * 0.1f)));
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6]},Resources:{Money:100,Cats:[" + fullRegionZero + "]}}"))
        {
            string[] shown = GameRun.LastShow(run.Play(OpenShop, "wait 1", "tap BuyForCoinsButton 0", "wait 1", "show"));
            Assert.Contains("popup NoRoomPopup(Clone)", shown);
            Assert.Contains("text RegionText: No room in region 1", shown);
            Assert.Empty(run.Save["Resources"]["StoreBoxes"]);
        }
    }

    [Fact]
    public void TheFirstCatBoughtShowsTheLabButtonForGood()
    {
        using (GameRun run = GameRun.WithSave("{Resources:{Money:500}}"))
        {
            var shows = GameRun.Shows(run.Play("show", OpenShop, "wait 1", "tap BuyForCoinsButton 0", "wait 1", "show"));
            Assert.DoesNotContain("text Label: Laboratory", shows[0]);
            Assert.Contains("text Label: Laboratory", shows[1]);
            // A later Play still shows the label, so it is kept once earned.
            Assert.Contains("text Label: Laboratory", GameRun.LastShow(run.Play("show")));
        }
    }
}
