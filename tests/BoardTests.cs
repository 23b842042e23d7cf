/*
 * Drives the built game as a separate process through GameRun: each test writes a starting save
 * with WithSave, plays typed commands (show, wait, tap, call), then checks the lines each show
 * printed and the save the game wrote back. Shows splits the output into one array per show
 * command, so shows[i] is the screen at the i-th show, and Count matches lines by prefix. Each
 * GameRun gets a fresh data folder that Dispose deletes, so one using block's save does not reach
 * the next.
 */
using System.Linq;
using Xunit;

public class BoardTests
{
    [Fact]
    public void CapsulesFallAtTheirIntervalAndStopWhenRegionZeroIsFull()
    {
        using (GameRun run = GameRun.WithSave())
        {
            // The first show has one capsule and a 10 s countdown, which reads 6 four seconds
            // later. At 10 s a second capsule has fallen. After 210 s there are 16 capsules and
            // region zero shows as full, short of the 22 that one capsule every 10 s from the
            // start would give.
            var shows = GameRun.Shows(run.Play("show", "wait 4", "show", "wait 6", "show", "wait 200", "show"));
            Assert.Equal(1, GameRun.Count(shows[0], "sprite Capsule(Clone)"));
            Assert.Contains("text SecondsLeft: 10", shows[0]);
            Assert.Contains("text SecondsLeft: 6", shows[1]);
            Assert.Equal(2, GameRun.Count(shows[2], "sprite Capsule(Clone)"));
            Assert.Equal(16, GameRun.Count(shows[3], "sprite Capsule(Clone)"));
            Assert.Contains("text FullMark: Full", shows[3]);
        }
    }

    [Fact]
    public void ATapOpensACapsuleAndACatOfTheStartLevelAppearsAboveIt()
    {
        using (GameRun run = GameRun.WithSave())
        {
            var shows = GameRun.Shows(run.Play("wait 1", "show", "tap Capsule(Clone) 0", "wait 1", "show"));
            string capsule = shows[0].Single(x => x.StartsWith("sprite Capsule(Clone)"));
            Assert.Equal(0, GameRun.Count(shows[1], "sprite Capsule(Clone)"));
            // MovedUp shifts the cat's line by -0.2, so equality means the cat is a cat_0 sprite
            // with the capsule's x, sitting 0.2 above where the capsule was.
            Assert.Equal(capsule.Replace("Capsule(Clone) capsule", "Cat(Clone) cat_0"), GameRun.MovedUp(shows[1].Single(x => x.StartsWith("sprite Cat(Clone)")), -0.2f));
        }
        // With improvement 2 at level 2 in the save, the opened capsule gives a cat_2 instead of a
        // cat_0.
        using (GameRun run = GameRun.WithSave("{Progress:{improvements:[{Id:2,Level:2}]}}"))
        {
            Assert.Contains(GameRun.LastShow(run.Play("wait 1", "tap Capsule(Clone) 0", "wait 1", "show")), x => x.StartsWith("sprite Cat(Clone) cat_2"));
        }
    }

    [Fact]
    public void CatsEarnEverySecondAndOnTapsAndTenTapsDoubleTheTapCoins()
    {
        string[] taps = Enumerable.Repeat("tap Cat(Clone) 0", 11).Concat(new[] { "wait 0.5" }).ToArray();
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[3]},Resources:{Cats:[" + GameRun.Cat(2) + "]}}"))
        {
            // The level-2 cat earns 5 per second, so after 3 seconds the save holds 3 × 5 = 15
            // coins.
            Assert.Contains("text CoinsPerSecondText: 5", GameRun.LastShow(run.Play("wait 3", "show")));
            Assert.Equal(15, (double)run.Save["Resources"]["Money"]);
        }
        using (GameRun run = GameRun.WithSave("{Progress:{NumberOfOpenedCatsInRegion:[3]},Resources:{Cats:[" + GameRun.Cat(2) + "]}}"))
        {
            run.Play(taps);
            // One tick of 5 plus eleven taps worth 5 each, of which the last two pay double once
            // ten taps are reached: 5 + 9 × 5 + 2 × 10 = 70.
            Assert.Equal(5 + 9 * 5 + 2 * 10, (double)run.Save["Resources"]["Money"]);
        }
        // Taps give coins only once three cats are opened: here two are, and the one tick pays 2.
        using (GameRun run = GameRun.WithSave("{Resources:{Cats:[" + GameRun.Cat(1) + "]}}"))
        {
            run.Play(taps);
            Assert.Equal(2, (double)run.Save["Resources"]["Money"]);
        }
    }

    [Fact]
    public void ATapOnAStoreBoxBringsItsCatOut()
    {
        using (GameRun run = GameRun.WithSave("{Resources:{StoreBoxes:[{Index:1,IdCat:3,IdRegion:0,Position:{x:1,y:1}}]}}"))
        {
            // The box holds cat 3 at (1, 1). After the tap, the cat takes the box's place and the
            // saved box list is emptied.
            var shows = GameRun.Shows(run.Play("show", "tap StoreBox(Clone) 0", "wait 1", "show"));
            Assert.Contains("sprite StoreBox(Clone) store_box (1.00, 1.00)", shows[0]);
            Assert.Contains("text StoreBoxNote: Box", shows[0]);
            Assert.DoesNotContain(shows[1], x => x.StartsWith("sprite StoreBox") || x.StartsWith("text StoreBoxNote"));
            Assert.Contains(shows[1], x => x.StartsWith("sprite Cat(Clone) cat_3 (1.00, 1.00)"));
            Assert.Empty(run.Save["Resources"]["StoreBoxes"]);
        }
    }

    [Fact]
    public void AutoBurstOpensACapsuleOnItsTimerWhenBoughtAndOn()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{improvements:[{Id:5,Level:1}]}}"))
        {
            // Improvement 5 at level 1 makes auto burst available, and Switch turns it on. At 15 s
            // no cat has appeared yet, but by 18 s a cat_0 has, so the first capsule opens between
            // 15 and 18 s after the switch.
            var shows = GameRun.Shows(run.Play("call AutoBurstBubbleController Switch", "wait 15", "show", "wait 3", "show"));
            Assert.Contains("text On: On", shows[0]);
            Assert.DoesNotContain(shows[0], x => x.StartsWith("sprite Cat(Clone)"));
            Assert.Contains(shows[1], x => x.StartsWith("sprite Cat(Clone) cat_0"));
        }
    }
}
