/*
 * Covers the start sequence: the comic on a first start with no save, its pages and the flag that
 * stops it repeating, and the graphics refresh once the comic hands over.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void FirstStartOpensTheComicAndAStartAfterItOpensTheBoard()
    {
        using (GameRun run = new GameRun())
        {
            string[] shown = GameRun.LastShow(run.Play("show"));
            Assert.Contains("text Text: Far away, cats drift between the stars.", shown);
            Assert.DoesNotContain(shown, x => x.StartsWith("text CoinsText"));
        }
        using (GameRun run = GameRun.WithSave())
        {
            Assert.Contains("text CoinsText: 0", GameRun.LastShow(run.Play("show")));
        }
    }

    [Fact]
    public void ComicPagesAdvanceAndTheComicIsShownOnlyOnce()
    {
        using (GameRun run = new GameRun())
        {
            // Three OnNext calls page through the comic; after the last one the board appears and
            // IsComicsShown is saved.
            string output = run.Play("call ComicsController OnNext", "show", "call ComicsController OnNext", "call ComicsController OnNext", "wait 1", "show");
            string[] second = GameRun.Shows(output)[0];
            Assert.Contains("text Text: Their capsules fall on a small planet.", second);
            Assert.DoesNotContain("text Text: Far away, cats drift between the stars.", second);
            Assert.Contains("text CoinsText: 0", GameRun.LastShow(output));
            Assert.True((bool)run.Save["Statistic"]["IsComicsShown"]);

            Assert.DoesNotContain("Far away", run.Play("show"));
        }
    }

    [Fact]
    public void EnteringTheInitSceneAgainRefreshesTheGraphicsSettings()
    {
        using (GameRun run = new GameRun())
        {
            run.Save = JObject.Parse("{GraphicSettings:{GraphicQualitySettings:{PixelLightCount:2}}}");
            // The value written straight into the save is applied only after the comic finishes,
            // not during it.
            Assert.DoesNotContain("Graphic settings refreshed", run.Play("wait 0.5"));
            Assert.Contains("Graphic settings refreshed: pixel lights 2", run.Play("call ComicsController OnNext", "call ComicsController OnNext", "call ComicsController OnNext", "wait 1"));
        }
    }
}
