using System;
using Xunit;

// Issue 7: the building screen sells a house another specialization for Soft, applied on close. A veteran's city (TutorialTests)
// starts with a house at (9,1,9) (10,1,9), 1000 Soft, 19 Hard, the tutorial's market and Meat house; the market sells Bakery
// (Bread) first, then the house screen offers it for 80 Soft.
public class BuildingScreenTests
{
    // A test's own grant of Soft, for income a player would earn over time.
    internal static Action<Func<string, Type>> Give(long soft) => HostRun.Economy("Change", soft);

    internal static Action<Func<string, Type>> OnRanOutOfMoney(Action seen) => t =>
    {
        var e = t("EventAggregator").GetField("RanOutOfMoney").GetValue(null);
        e.GetType().GetMethod("Subscribe").Invoke(e, new object[] { seen });
    };

    internal static string Run(params object[] steps) => HostRun.Run(HostRun.Veteran(), steps);

    // A load starts each dashboard at a random point of its fill, so a tap may find the house full and collect instead of
    // opening its screen: the house is collected first (10 Soft), and a tap within the next 5 seconds opens the screen.
    internal const string Collect = "tap 10 9";

    [Fact]
    public void APickedSpecializationIsPaidInSoftAndAppliedOnClose()
    {
        var o = Run("wait 6", Collect, "click DebugButton", "click CheatButton", "click DebugButton", "drag MarketBlock 13,9", "click MarketPlaceButton", "click Bakery", "click CloseButton",
            "tap 10 9", "click Bakery", "show", "click CloseButton", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Contains("windows: Building\n", shows[1]);
        Assert.Contains("text Title: Bakery\ntext Lvl: 1\ntext BlocksCount: 2\ntext Title: Coins\ntext Price: 40 \n", shows[1]);
        Assert.Contains("SpecializationAssigned [cityName, Novgorod], [specializationName, Bread], [blocksCount, 2]", shows[1]); // on close
        Assert.StartsWith("idle\ncity: Novgorod\nwindows: \n", shows[2]);
        // 1000 + 10 collected + 1e9, less the second market's 6400 and the Bakery's 80.
        Assert.Contains("wallet Soft: 999994530\n", shows[2]);
        Assert.Contains("building House Bread: (9,1,9) (10,1,9)", shows[2]);
    }

    [Fact]
    public void ShortOfSoftNothingIsBought()
    {
        int ranOut = 0;
        var o = Run("wait 6", Collect, Give(5390), "drag MarketBlock 13,9", "click MarketPlaceButton", "click Bakery", "click CloseButton",
            "tap 10 9", OnRanOutOfMoney(() => ranOut++), "click Bakery", "show", "click CloseButton", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Equal(1, ranOut);
        Assert.Contains("text Title: Coins\ntext Lvl: 1\ntext BlocksCount: 2\ntext Title: Bakery\ntext Price: 80 \n", shows[1]);
        Assert.Contains("wallet Soft: 0\n", shows[2]);
        Assert.Contains("building House Soft: (9,1,9) (10,1,9)", shows[2]);
        Assert.DoesNotContain("SpecializationAssigned [cityName, Novgorod], [specializationName, Bread]", o);
    }
}
