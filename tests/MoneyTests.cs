/*
 * Exercises the coin economy through scripted runs: each test writes a save string, starts a run
 * from it, drives it with Play commands, then reads the lines each show prints and the saved JSON.
 * Away backdates the last save, so offline pay, a double-coin timer and a clock set back can be
 * traced against the cat that earns 5 coins a second. The last test wires a MoneyVisual by hand
 * and steps the host clock through its tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoneyTests
{
    /// <summary>
    /// Unix time in seconds with a fractional part, the scale Away uses for SyncTimeOfLastSave.
    /// </summary>
    private static double Now
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000d; }
    }

    /// <summary>
    /// A cat of 5 coins a second (already opened), auto collect bought, and the last save secondsAway ago.
    /// </summary>
    private static GameRun Away(double secondsAway, string timers = "[]")
    {
        // A negative secondsAway puts the last save in the future, and timers is inserted as the
        // raw Timers array.
        return GameRun.WithSave("{SyncTimeOfLastSave:" + (Now - secondsAway) + ",Timers:" + timers + ",Progress:{NumberOfOpenedCatsInRegion:[3],improvements:[{Id:1,Level:1}]},Resources:{Cats:[" + GameRun.Cat(2) + "]}}");
    }

    [Fact]
    public void AnAbsenceBringsCapsulesAndPastAMinuteTheCollectPopup()
    {
        using (GameRun run = Away(600))
        {
            string[] shown = GameRun.LastShow(run.Play("wait 0.5", "show", "call StartCollectPopup PressNo"));
            Assert.Contains("popup StartCollectPopup(Clone)", shown);
            // 600 s at 5 coins a second is 3000 coins, shown with a leading 3 and a K suffix; the
            // range on the save leaves room for the half second of play.
            Assert.Contains(shown, x => x.StartsWith("text CoinsText: 3") && x.EndsWith("K"));
            Assert.Equal(15, GameRun.Count(shown, "sprite Capsule(Clone)"));
            Assert.InRange((double)run.Save["Resources"]["Money"], 3000, 3050);
        }
        // 30 s away earns 150 coins and, being under a minute, opens no popup.
        using (GameRun run = Away(30))
        {
            Assert.DoesNotContain(GameRun.LastShow(run.Play("wait 0.5", "show")), x => x.StartsWith("popup"));
            Assert.InRange((double)run.Save["Resources"]["Money"], 150, 200);
        }
    }

    [Fact]
    public void DoubleCoinsTimeThatEndsAwayIsPaidDoubleAndOffersToContinue()
    {
        // 100.5 s of double coins were left at the last save, 600 s ago; 100 whole seconds pay double.
        string timer = "[{Type:1,StartTime:" + (Now - 600 + 100.5 - 7200) + ",Duration:7200}]";
        using (GameRun run = Away(600, timer))
        {
            string[] shown = GameRun.LastShow(run.Play("wait 0.5", "show", "call StartCollectPopup PressNo"));
            Assert.Contains("popup OfferContinueX2Popup(Clone)", shown);
            // 3000 coins for the whole absence plus 500 more for the 100 doubled seconds gives
            // 3500, and the expired timer is dropped from the save.
            Assert.InRange((double)run.Save["Resources"]["Money"], 3500, 3550);
            Assert.Empty(run.Save["Timers"]);
        }
    }

    [Fact]
    public void AClockSetBackPaysNothingAndOpensStartCollectFail()
    {
        // The save claims to be 600 s in the future, so no offline coins are paid: only the half
        // second of play counts, and a single capsule is shown.
        using (GameRun run = Away(-600))
        {
            string[] shown = GameRun.LastShow(run.Play("wait 0.5", "show"));
            Assert.Contains("popup StartCollectFailPopup(Clone)", shown);
            Assert.Equal(1, GameRun.Count(shown, "sprite Capsule(Clone)"));
            Assert.InRange((double)run.Save["Resources"]["Money"], 0, 10);
        }
    }

    [Fact]
    public void TheMoneyPanelKeepsCoinsIncomeAndTheUniverseLevelCurrent()
    {
        using (GameRun run = GameRun.WithSave("{Progress:{LevelsOfUniverses:[2]},Resources:{Diamonds:7,Cats:[" + GameRun.Cat(2) + "]}}"))
        {
            // Two shows taken two seconds apart: the level-2 cat's 5 coins a second turns 0 coins
            // into 10.
            var shows = GameRun.Shows(run.Play("show", "wait 2", "show"));
            Assert.Contains("text CoinsText: 0", shows[0]);
            Assert.Contains("text CoinsPerSecondText: 5", shows[0]);
            Assert.Contains("text DiamondsText:  7", shows[0]);
            Assert.Contains("text UniverseText: 2", shows[0]);
            Assert.Contains("text CoinsText: 10", shows[1]);
        }
        using (GameRun run = GameRun.WithSave())
        {
            Assert.DoesNotContain(GameRun.LastShow(run.Play("show")), x => x.StartsWith("text UniverseText"));
        }
    }

    [Fact]
    public void MoneyVisualShowsAValueInItsColourWithItsCurrencyIconAndCountsIt()
    {
        // Filled as the inspector would, before the object wakes.
        GameObject gameObject = new GameObject("MoneyVisual");
        gameObject.SetActive(false);
        MoneyVisual visual = gameObject.AddComponent<MoneyVisual>();
        Text text = new GameObject("Value").AddComponent<Text>();
        Image icon = new GameObject("Icon").AddComponent<Image>();
        Sprite coin = Resources.Load<Sprite>("Sprites/coin"), diamond = Resources.Load<Sprite>("Sprites/diamond");
        object[] fields = { "coinSprite", coin, "diamondSprite", diamond, "icoMoney", icon, "valueMoney", text };
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(MoneyVisual).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(visual, fields[i + 1]);
        }
        text.color = Color.black;
        gameObject.SetActive(true);

        visual.SetValue(5, Color.red);
        Assert.Equal(Color.red, text.color);
        // 1234567 is printed with a space before the last three digits, and with no colour given
        // the text returns to the black set before activation.
        visual.SetValue(1234567);
        Assert.Equal("1234 567", text.text);
        Assert.Equal(Color.black, text.color);

        // Passing false swaps the sprite but leaves the icon fully transparent, while the default
        // call shows it at alpha 1.
        visual.SetMoneyType(TypeMoney.Diamond, false);
        Assert.Same(diamond, icon.sprite);
        Assert.Equal(0, icon.color.a);
        visual.SetMoneyType(TypeMoney.Coin);
        Assert.Same(coin, icon.sprite);
        Assert.Equal(1, icon.color.a);

        // A one-second tween: after half a second the text holds a plain number strictly between 1
        // and 99, and after 1.1 s in total it has settled on " 0" in the default colour.
        MoneyVisual.GetLerpTextTween(1, new List<DataForAnimateValues> { new DataForAnimateValues(visual, 100) });
        UnityHost.Step(0.5f);
        Assert.InRange(int.Parse(text.text), 1, 99);
        UnityHost.Step(0.6f);
        Assert.Equal(" 0", text.text);
        Assert.Equal(Color.black, text.color);
    }
}
