/*
 * Checks merging by playing the built game through GameRun from a prepared save, using drag, call
 * and wait commands, then comparing the printed shows and the saved JSON with the expected result.
 * GameRun.Cat puts each cat in region min(level / 6, 4), so a cat's level decides which region's
 * room it takes up.
 */
using System.Linq;
using Xunit;

public class MergeTests
{
    [Fact]
    public void ACatDraggedOntoItsLevelBecomesTheNextLevelAndOpensIt()
    {
        using (GameRun run = GameRun.WithSave("{Resources:{Cats:[" + GameRun.Cat(1) + "," + GameRun.Cat(1, 1) + "]}}"))
        {
            var shows = GameRun.Shows(run.Play("show", "drag Cat(Clone) 0 0.5 0", "wait 1", "show"));
            // Two level-1 cats earn 2 each, 4 per second in all. After the merge, the one level-2
            // cat earns 5.
            Assert.Contains("text CoinsPerSecondText: 4", shows[0]);
            Assert.Equal(new[] { "cat_2" }, shows[1].Where(x => x.StartsWith("sprite Cat(Clone)")).Select(x => x.Split(' ')[2]));
            Assert.Contains("popup NewCatPopup(Clone)", shows[1]);
            // The new cat_2 is named Cat 3 in the popup.
            Assert.Contains("text CatName: Cat 3", shows[1]);
            Assert.Contains("text CoinsPerSecondText: 5", shows[1]);
        }
    }

    [Fact]
    public void AMergeIntoAFullRegionOpensNoRoomAndCapsulesFillOnlyRegionZero()
    {
        // Level 6 lands in region 1 (6 / 6), and 16 of them fill it, as 16 capsules filled region
        // zero.
        string fullRegionOne = string.Join(",", Enumerable.Repeat(GameRun.Cat(6), 16));
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6,1]},Resources:{Cats:[" + GameRun.Cat(5) + "," + GameRun.Cat(5, 1) + "," + fullRegionOne + "]}}"))
        {
            string[] shown = GameRun.LastShow(run.Play("drag Cat(Clone) 0 0.5 0", "wait 1", "show"));
            Assert.Contains("popup NoRoomPopup(Clone)", shown);
            // Two level-5 cats would merge into a level-6 cat. Its region is index 1 in the save
            // but is named region 2 on screen, and because that region is full, both level-5 cats
            // stay.
            Assert.Contains("text RegionText: No room in region 2", shown);
            Assert.Equal(2, GameRun.Count(shown, "sprite Cat(Clone) cat_5"));
        }
        // Sixteen saved capsules in region zero, all at (-2, -3), while region 1 is one cat short
        // of full.
        string capsules = string.Join(",", Enumerable.Range(1, 16).Select(x => "{Index:" + x + ",Position:{x:-2,y:-3}}"));
        string almostFullRegionOne = string.Join(",", Enumerable.Repeat(GameRun.Cat(6), 15));
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[6,1]},Resources:{Capsules:[" + capsules + "],Cats:[" + GameRun.Cat(5) + "," + GameRun.Cat(5, 1) + "," + almostFullRegionOne + "]}}"))
        {
            run.Play("drag Cat(Clone) 0 0.5 0", "wait 1");
            // The merge takes region 1's last place, giving 16 level-6 cats, and the capsules in
            // region zero do not use up that room.
            Assert.Equal(16, run.Save["Resources"]["Cats"].Count(x => (int)x["Id"] == 6));
        }
    }

    [Fact]
    public void TheMagnetMergesAPairOnItsTimerUntilItIsSwitchedOff()
    {
        // Improvement 4 at level 1 makes the magnet available, and two level-0 cats give it a pair
        // to merge.
        string save = "{Progress:{improvements:[{Id:4,Level:1}],PassedTutorialScenarios:[1]},Resources:{Cats:[" + GameRun.Cat(0) + "," + GameRun.Cat(0, 1) + "]}}";
        using (GameRun run = GameRun.WithSave(save))
        {
            var shows = GameRun.Shows(run.Play("show", "call MagnetController Switch", "wait 27", "show"));
            Assert.Contains("text Off: Off", shows[0]);
            Assert.Contains("text On: On", shows[1]);
            // The magnet starts off. One Switch turns it on, and within 27 s the two level-0 cats
            // become a single cat_1.
            Assert.Equal(new[] { "cat_1" }, shows[1].Where(x => x.StartsWith("sprite Cat(Clone)")).Select(x => x.Split(' ')[2]));
        }
        using (GameRun run = GameRun.WithSave(save))
        {
            // Two Switch calls leave the magnet off, so after the same 27 s both level-0 cats
            // remain.
            string[] shown = GameRun.LastShow(run.Play("call MagnetController Switch", "call MagnetController Switch", "wait 27", "show"));
            Assert.Equal(2, GameRun.Count(shown, "sprite Cat(Clone) cat_0"));
        }
    }

    [Fact]
    public void MergesCountUpToTheScaleThenTheCountResetsAndADiamondIsGiven()
    {
        string cats = ",Resources:{Cats:[" + GameRun.Cat(0) + "," + GameRun.Cat(0, 1) + "]}}";
        using (GameRun run = GameRun.WithSave("{Progress:{MergeCount:18}" + cats))
        {
            // From a count of 18, a merge raises it to 19 and gives no diamond.
            Assert.Contains("text DiamondsText:  0", GameRun.LastShow(run.Play("drag Cat(Clone) 0 0.5 0", "wait 5", "show")));
            Assert.Equal(19, (int)run.Save["Progress"]["MergeCount"]);
        }
        using (GameRun run = GameRun.WithSave("{Progress:{MergeCount:19}" + cats))
        {
            // From 19, the next merge resets the count to 0 and gives one diamond, which is both
            // shown and saved.
            Assert.Contains("text DiamondsText:  1", GameRun.LastShow(run.Play("drag Cat(Clone) 0 0.5 0", "wait 5", "show")));
            Assert.Equal(0, (int)run.Save["Progress"]["MergeCount"]);
            Assert.Equal(1, (int)run.Save["Resources"]["Diamonds"]);
        }
    }
}
