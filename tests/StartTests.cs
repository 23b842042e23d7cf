using System.Linq;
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
            string output = run.Play("call ComicsController OnNext", "show", "call ComicsController OnNext", "call ComicsController OnNext", "wait 1", "show");
            string[] second = GameRun.Shows(output)[0];
            Assert.Contains("text Text: Their capsules fall on a small planet.", second);
            Assert.DoesNotContain("text Text: Far away, cats drift between the stars.", second);
            Assert.Contains("text CoinsText: 0", GameRun.LastShow(output));
            Assert.True((bool)run.Save["Statistic"]["IsComicsShown"]);

            Assert.DoesNotContain("Far away", run.Play("show"));
        }
    }
}
