using System.Linq;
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
    }
}
