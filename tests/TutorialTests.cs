using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Issue 13: the tutorial, a step of each kind: the welcome dialogue, a floor on the house (the ground closed), coins for a market,
// the market built, its button, the Butcher bought there, given to a house, upgraded in the market, well done.
public class TutorialTests
{
    static string[] Times(int n, params string[] s) => Enumerable.Repeat(s, n).SelectMany(x => x).ToArray();

    // The whole tutorial as a player plays it, a show as each step begins; the house item is tried while the market step mutes it. Then the player collects, takes the floor off the house and
    // collects again: a city like a new player's (the house of two blocks, 1000 Soft) but for the market, the Meat house and 19 Hard.
    internal static readonly object[] PlayThrough = new[]
    {
        new[] { "show", "tap 5 5", "wait 1", "drag HouseBlock 11,9", "show", "drag HouseBlock 10,9", "wait 3", "show" }, Times(41, "wait 8", "tap 10 9"),
        new[] { "wait 3", "show", "drag MarketBlock 16,12", "wait 3", "show", "drag HouseBlock 12,12", "click MarketPlaceButton", "wait 2", "show", "click Butcher", "wait 2", "show",
            "click CloseButton", "wait 8", "tap 10 9", "drag HouseBlock 12,12", "tap 12 12", "click Butcher", "click CloseButton", "wait 2", "show" },
        Times(2, "wait 6", "tap 16 12"), new[] { "click MarketPlaceButton", "click Butcher Lvl 1", "wait 2", "click CloseButton", "wait 1", "show" },
        Times(12, "wait 8", "tap 10 9"), new[] { "wait 6", "tap 16 12", "drag 10,9 HouseBlock 1" }, Times(4, "wait 6", "tap 10 9"), new[] { "quit" },
    }.SelectMany(x => x).ToArray<object>();

    static string Goal(string show) => Regex.Match(show, "text Text: (.*)").Groups[1].Value;

    [Fact]
    public void APlayerIsLedFromTheFirstStepToTheLast()
    {
        var o = HostRun.VeteranPlay;
        var shows = o.Split("state: ")[1..];
        Assert.Contains("windows: Dialogue\ntext Message: \" Welcome, mayor! Let's build up the town. \"\n", shows[0]);
        Assert.Contains("text Speech: The ground floor is not open yet.", shows[1]);
        Assert.Equal(new[] { "Build a floor on top of the house", "Collect Coins for a market", "Build a market", "Open the market",
            "Buy the Butcher in the market", "Open a house and pick the Butcher", "Upgrade the Butcher in the market", "" }, shows[1..].Select(Goal));
        Assert.Contains("text Progress: 790 /3,20 K", shows[2]);
        Assert.Contains("error: nothing on HouseBlock takes a press", shows[4]);
        Assert.DoesNotContain("(12,1,12)", shows[5]);
        Assert.Contains("building House Meat: (12,1,12)", shows[7]);
        Assert.Contains("text Progress: 1 /2 ", shows[7]);
        Assert.Contains("text Speech: Well done! The town is yours now.", shows[8]);
        Assert.Equal("12345678", string.Concat(Regex.Matches(o, @"Analytics event TutorialStepCompleted \[stepID, (\d+)\]").Select(m => m.Groups[1].Value)));
    }

    [Fact]
    public void AfterAQuitTheSavedStepResumesWithTheEarlierStepsFeaturesUnlocked()
    {
        var saves = HostRun.NewSaves();
        HostRun.Run(saves, "tap 5 5", "wait 1", "drag HouseBlock 10,9", "wait 3", "quit");
        var o = HostRun.Run(saves, "drag HouseBlock 11,9", "show", "click GlobalMapButton", "quit");
        Assert.Contains("tut step is 2", o);
        Assert.Equal("Collect Coins for a market", Goal(o));
        Assert.Matches(@"building House Soft: .*\(11,1,9\)", o);
        Assert.Contains("error: no active object GlobalMapButton", o);
    }

    [Fact]
    public void TwoFloorsWithinTheWaitAfterTheFirstEndTheStepOnce()
    {
        var o = HostRun.Run(HostRun.NewSaves(), "tap 5 5", "wait 1", "drag HouseBlock 10,9", "drag HouseBlock 9,9", "wait 3", "show", "quit");
        Assert.Equal("Collect Coins for a market", Goal(o));
        Assert.DoesNotContain("[stepID, 3]", o);
        // The step's goal goes with its sound once.
        Assert.DoesNotContain("TutorialStep, TutorialStep", o);
    }

    // The collect step's controller in the run's game.
    static dynamic Collecting(Func<string, Type> t) => t("CollectCurrencyController").GetField("Instance").GetValue(null);

    [Fact]
    public void ACollectGoalAlreadyMetEndsItsStepAtOnceAndShowsNoHand()
    {
        bool hand = true;
        var o = HostRun.Run(HostRun.NewSaves(), HostRun.Economy("Change", 3000), "tap 5 5", "wait 1", "drag HouseBlock 10,9", "wait 8", "show",
            (Action<Func<string, Type>>)(t => hand = ((dynamic)t("CollectCurrencyController").GetField("view", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Collecting(t))).enabled), "quit");
        Assert.Equal("Build a market", Goal(o));
        Assert.False(hand);
    }

    [Fact]
    public void AMultipliedCollectGoalKeepsItsTargetWhenTheStepStartsAgain()
    {
        // The collect step asks for twice the player's Soft, rounded: 790 gives 1600, kept when the player has more by its next start
        // (a restart, as when the player leaves the step's city).
        Action<Func<string, Type>> twice = t =>
        {
            dynamic m = ((dynamic)t("TutorialModel").BaseType.GetProperty("Instance").GetValue(null)).Steps[2].gameObject.AddComponent(t("CollectMultiplier"));
            (m.Multiplier, m.ID) = (2, 1);
        };
        var o = HostRun.Run(HostRun.NewSaves(), twice, "tap 5 5", "wait 1", "drag HouseBlock 10,9", "wait 3", "show", HostRun.Economy("ChangeGlobal", 1000),
            (Action<Func<string, Type>>)(t => Collecting(t).Restart()), "wait 3", "show", "quit");
        var shows = o.Split("state: ")[1..];
        Assert.All(shows, s => Assert.Contains("text Progress: 790 /1,60 K", s));
    }

    [Fact]
    public void ASpendWhileTheCollectBarFillsLeavesTheBarAtTheLowerAmount()
    {
        float fill = 0;
        var o = HostRun.Run(HostRun.NewSaves(), "tap 5 5", "wait 1", "drag HouseBlock 10,9", "wait 2.5", "drag HouseBlock 11,9", "wait 2", "show",
            (Action<Func<string, Type>>)(t => fill = (float)((dynamic)t("GoalController").GetField("Instance").GetValue(null)).progressTypeGoalStagedView.ProgressBarIMG.fillAmount), "quit");
        Assert.Contains("text Progress: 510 /3,20 K", o);
        Assert.Equal(510f / 3200, fill);
    }
}
