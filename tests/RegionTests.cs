/*
 * Tests region switching, region unlocking and the universe restart through Play scripts, reading
 * backgrounds, cat and capsule sprites and popups from the shows, and the progress from the save.
 * Cat ids 0 to 5 fall in region 0 and 6 onward in region 1, so cat 6 stands on region 1's board.
 */
using System.Linq;
using Xunit;

public class RegionTests
{
    [Fact]
    public void ChangingRegionSwapsTheBoardAndALockedRegionOpensLockRegion()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6,3]},Resources:{Cats:[" + GameRun.Cat(0) + "," + GameRun.Cat(6) + "]}}"))
        {
            var shows = GameRun.Shows(run.Play("wait 1", "show", "call MainGameWindow TryChangeRegion 1", "wait 2", "show",
                "call MainGameWindow TryChangeRegion 2", "wait 1", "show"));
            Assert.Contains("sprite Background region_0 (0.00, 0.00)", shows[0]);
            Assert.Contains(shows[0], x => x.StartsWith("sprite Cat(Clone) cat_0"));
            Assert.Contains(shows[0], x => x.StartsWith("sprite Capsule(Clone)"));
            Assert.Contains("text Progress: 50%", shows[0]);

            Assert.Contains("sprite Background region_1 (0.00, 0.00)", shows[1]);
            // Only cat 6 appears on region 1's board, and no capsule is shown there.
            Assert.Equal(new[] { "cat_6" }, shows[1].Where(x => x.StartsWith("sprite Cat(Clone)")).Select(x => x.Split(' ')[2]));
            Assert.DoesNotContain(shows[1], x => x.StartsWith("sprite Capsule(Clone)"));

            Assert.Contains("popup LockRegionPopup(Clone)", shows[2]);
            Assert.Contains("sprite Background region_1 (0.00, 0.00)", shows[2]);
        }
    }

    [Fact]
    public void TheFirstVisitToANewlyOpenedRegionOneTopsRegionZeroUpWithCapsules()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6]},Resources:{Cats:[" + GameRun.Cat(5) + "," + GameRun.Cat(5, 1) + "]}}"))
        {
            // Merging the two level-5 cats yields cat 6, the first cat of region 1, which raises
            // the region mark. Visiting region 1 clears the mark, and returning to region 0 shows
            // 15 capsules.
            var shows = GameRun.Shows(run.Play("drag Cat(Clone) 0 0.5 0", "wait 2", "show", "call NewCatPopup PressYes", "wait 1",
                "call MainGameWindow TryChangeRegion 1", "wait 2", "show", "call MainGameWindow TryChangeRegion 0", "wait 2", "show"));
            Assert.Contains("text RegionAttention: !", shows[0]);
            Assert.DoesNotContain("text RegionAttention: !", shows[1]);
            Assert.Equal(15, GameRun.Count(shows[2], "sprite Capsule(Clone)"));
        }
    }

    [Fact]
    public void ARestartWhenTheLastCatIsOpenedClearsTheBoardForDiamondsAndAUniverseLevel()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6,6,6,6,1],CountOfBoughtCats:[2,0,1]},Resources:{Money:500,Cats:[" + GameRun.Cat(2) + "],StoreBoxes:[{Index:1,IdCat:0,IdRegion:0},{Index:2,IdCat:6,IdRegion:1}]}}"))
        {
            // With this progress the restart is accepted: the board, boxes and notes are cleared,
            // diamonds go from 0 to 30, coins to 0 and the universe level to 1.
            string[] shown = GameRun.LastShow(run.Play("wait 1", "call MainGameWindow TryRestartGame", "wait 1", "call SuccessRestartGamePopup PressYes", "wait 2", "show"));
            Assert.DoesNotContain(shown, x => x.StartsWith("sprite Cat(Clone)") || x.StartsWith("sprite StoreBox(Clone)") || x.StartsWith("text StoreBoxNote"));
            Assert.Contains("text DiamondsText:  30", shown);
            Assert.Contains("text CoinsText: 0", shown);
            Assert.Contains("text UniverseText: 1", shown);
            Assert.Equal(new[] { 1 }, run.Save["Progress"]["LevelsOfUniverses"].Select(x => (int)x));
            // The reset progress keeps one region with a single opened cat.
            Assert.Single(run.Save["Progress"]["OpenedCatsInRegion"].Single()["OpenedCats"]);
            // The cleared purchase list is shorter than the older layout's counts, and the save still loads.
            Assert.Contains("text DiamondsText:  30", GameRun.LastShow(run.Play("show")));
        }
        using (GameRun run = GameRun.WithSave())
        {
            // A default save fails the restart and gets no diamonds.
            Assert.Contains("popup FailRestartGamePopup(Clone)", GameRun.LastShow(run.Play("call MainGameWindow TryRestartGame", "wait 1", "show")));
            Assert.Equal(0, (int)run.Save["Resources"]["Diamonds"]);
        }
    }
}
