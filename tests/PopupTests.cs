/*
 * Drives popups through Play scripts and checks what is visible: opening and back-navigation with
 * the blur layer, the rate and wiki buttons, and the unlock flow that lights the lab attention
 * mark after a merge.
 */
using System.Linq;
using Xunit;

public class PopupTests
{
    [Fact]
    public void PopupsOpenAndCloseWithBlurAndBackClosesTheTopOneOrOffersToQuit()
    {
        using (GameRun run = GameRun.WithSave())
        {
            // The second back, with nothing open, brings up QuitPopup, and its PressYes ends the
            // game, so the fourth show prints nothing and only three shows are collected.
            string output = run.Play("call GuiController OpenSettingsPopup", "wait 1", "show", "back", "wait 1", "show", "back", "wait 1", "show",
                "call QuitPopup PressYes", "show");
            var shows = GameRun.Shows(output);
            Assert.Contains("popup SettingsPopup(Clone)", shows[0]);
            Assert.Contains("image Blur blur", shows[0]);
            Assert.DoesNotContain(shows[1], x => x.StartsWith("popup") || x.StartsWith("image Blur"));
            Assert.Contains("popup QuitPopup(Clone)", shows[2]);
            Assert.Equal(3, shows.Count);
            // A positive save time shows that the quit path wrote the save.
            Assert.True((double)run.Save["SyncTimeOfLastSave"] > 0);
        }
    }

    [Fact]
    public void RateUsYesOpensTheMarketAndWikiDetailNoReopensTheWiki()
    {
        using (GameRun run = GameRun.WithSave())
        {
            string output = run.Play("call GuiController OpenRateUsPopup", "wait 1", "call RateUsPopup PressYes", "wait 1",
                "call GuiController OpenWikiDetailPopup 0", "wait 1", "show", "call WikiDetailPopup PressNo", "wait 1", "show");
            // The rate popup's PressYes is checked on the raw output, where the URL is logged.
            Assert.Contains("OpenURL: market://details?id=", output);
            var shows = GameRun.Shows(output);
            Assert.Contains("text CatName: Cat 1", shows[0]);
            // After PressNo the detail popup is gone and WikiPopup is the only popup left.
            Assert.Equal(new[] { "popup WikiPopup(Clone)" }, shows[1].Where(x => x.StartsWith("popup")));
        }
    }

    [Fact]
    public void OpenedCatsAndMergesUnlockImprovementsAndTheLabButtonShowsAttention()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[4]},Resources:{Money:20,Cats:[" + GameRun.Cat(3) + "," + GameRun.Cat(3, 1) + "]}}"))
        {
            var shows = GameRun.Shows(run.Play("call GuiController OpenCatsShopPopup", "wait 1", "tap BuyForCoinsButton 0", "wait 1", "show",
                "drag Cat(Clone) 0 0.5 0", "wait 1", "show", "call GuiController OpenUpgradePopup", "wait 1", "show"));
            Assert.DoesNotContain("text LabAttention: !", shows[0]);
            // Buying alone does not raise the mark. It appears only after the drag merges the two
            // level-3 cats, and improvement 0 becomes accessible in the save.
            Assert.Contains("text LabAttention: !", shows[1]);
            Assert.Contains("popup UpgradePopup(Clone)", shows[2]);
            Assert.True((bool)run.Save["Progress"]["improvements"].Single(x => (int)x["Id"] == 0)["IsAccessible"]);
        }
    }
}
