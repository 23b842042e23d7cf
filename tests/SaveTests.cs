/*
 * Checks what the save keeps: the board and counters after one run, seen again by a second Play,
 * and the upgrade of a version 1 layout to version 2.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class SaveTests
{
    [Fact]
    public void TheGameStateSurvivesARestart()
    {
        using (GameRun run = GameRun.WithSave("{Resources:{Money:50,Diamonds:3}}"))
        {
            // Tapping the capsule and buying cat 0 for coins puts a cat and a store box on the
            // board and counts one coin purchase.
            string[] before = GameRun.LastShow(run.Play("wait 1", "tap Capsule(Clone) 0", "wait 0.5", "call GuiController OpenCatsShopPopup", "wait 1",
                "tap BuyForCoinsButton 0", "wait 1", "show"));
            string[] after = GameRun.LastShow(run.Play("show"));
            // The cat may be mid-hop; the box stays where it was.
            Assert.Contains(after, x => x.StartsWith("sprite Cat(Clone) cat_0"));
            Assert.Contains(before.Single(x => x.StartsWith("sprite StoreBox(Clone)")), after);
            Assert.Contains("text DiamondsText:  3", after);
            Assert.Equal(1, (int)run.Save["Progress"]["CountOfBoughtCatsForMoney"][0]["ForCoins"]);
        }
    }

    [Fact]
    public void AnOlderSaveLayoutIsMigrated()
    {
        using (GameRun run = GameRun.WithSave("{Version:1,Progress:{NumberOfOpenedCatsInRegion:[6,2],CountOfBoughtCats:[3,0,1],improvements:[{Id:4,Level:2}]},Timers:[{Type:1,Duration:1},{Type:1,Duration:2}]}"))
        {
            run.Play("wait 0.5");
            JObject save = run.Save;
            Assert.Equal(2, (int)save["Version"]);
            // Each old count becomes a list of that many opened cats. Each old bought count
            // becomes ForCoins, with IsShowedInStore set where the count is above zero.
            Assert.Equal(new[] { 6, 2 }, save["Progress"]["OpenedCatsInRegion"].Select(x => x["OpenedCats"].Count()));
            Assert.Equal(new[] { 3, 0, 1 }, save["Progress"]["CountOfBoughtCatsForMoney"].Take(3).Select(x => (int)x["ForCoins"]));
            Assert.Equal(new[] { true, false, true }, save["Progress"]["CountOfBoughtCatsForMoney"].Take(3).Select(x => (bool)x["IsShowedInStore"]));
            JToken magnet = save["Progress"]["improvements"].Single(x => (int)x["Id"] == 4);
            Assert.True((bool)magnet["IsAccessible"] && (bool)magnet["IsBoughtForUsing"] && (bool)magnet["IsShowed"]);
            // Of the two type 1 timers, only the first, with Duration 1, is kept.
            Assert.Equal(new[] { 1 }, save["Timers"].Select(x => (int)x["Duration"]));
        }
    }
}
