using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

// Issue 8: a market beside the house pays Hard boosted by it; its window sells specialization steps for Hard: the first
// unlocks Bread (wallet, Bakery for houses), the next raises Bread's income by 25%. From a veteran's city (BuildingScreenTests), its
// Butcher already at Lvl 2.
public class MarketTests
{
    // The tutorial's finder of a market item by specialization (3 Meat, 4 Steel), asked with the market open: the item's title, or what it throws.
    static Action<Func<string, Type>> Find(int currency, List<string> into) => t =>
    {
        var finder = ((dynamic)t("UiController").GetField("Instance").GetValue(null)).gameObject.AddComponent(t("MarketItemFinder"));
        t("MarketItemFinder").GetField("ItemSpecialization", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(finder, Enum.ToObject(t("Currency"), currency));
        try { into.Add(((dynamic)t("MarketItemFinder").GetMethod("Find").Invoke(finder, null)).GetComponent(t("ItemView")).Title.text); }
        catch (TargetInvocationException e) { into.Add(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
    };

    [Fact]
    public void UpgradesArePaidInHardAndRaiseTheIncomeAndTheHouseBoostsTheMarket()
    {
        var o = BuildingScreenTests.Run("wait 6", BuildingScreenTests.Collect, "click DebugButton", "click CheatButton", "click DebugButton", "drag MarketBlock 13,9",
            "click MarketPlaceButton", "show", "click Bakery", "click CloseButton", "tap 10 9", "click Bakery", "click CloseButton", "click MarketPlaceButton",
            "click Bakery Lvl 1", "show", "click CloseButton", "wait 6", "tap 13 9", "tap 10 9", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Contains("windows: MarketPlace\n", shows[1]);
        Assert.Contains("text Title: Butcher Lvl 2\ntext Price: 93 \ntext Bonus: Profit +50%\ntext Title: Bakery\ntext Price: 10 \n", shows[1]);
        Assert.Contains("windows: MarketPlace\n", shows[2]);
        Assert.Contains("text Title: Butcher Lvl 2\ntext Price: 93 \ntext Bonus: Profit +50%\ntext Title: Bakery Lvl 2\ntext Price: 62 \ntext Bonus: Profit +50%\n", shows[2]);
        Assert.Contains("SpecializationUpgraded [cityName, Novgorod], [specializationName, Bread], [upgradeStepID, 2]", o);
        // Hard: 19 + 1e9 - 10 - 25, plus the market's 1 + 0.25 of its area's houses' income (10 + the Meat house's); Bread: 2 blocks * 3 * 1.25.
        Assert.Contains("wallet Hard: 999999988\nwallet Bread: 1000000007\n", shows[3]);
    }

    [Fact]
    public void ShortOfHardNothingIsBought()
    {
        int ranOut = 0;
        var found = new List<string>();
        var o = BuildingScreenTests.Run(BuildingScreenTests.Give(5400), "drag MarketBlock 13,9", "click MarketPlaceButton", Find(3, found), Find(4, found), "click Bakery",
            BuildingScreenTests.OnRanOutOfMoney(() => ranOut++), "click Butcher Lvl 2", "show", "click CloseButton", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Equal(1, ranOut);
        // Past the items, the hidden templates hold no item: a specialization the market does not sell is the finder's own error.
        Assert.Equal(new[] { "Butcher Lvl 2", "Exception: No sutable Item found for Steel Specializaton" }, found);
        Assert.Contains("text Title: Butcher Lvl 2\ntext Price: 93 \ntext Bonus: Profit +50%\ntext Title: Bakery Lvl 1\n", shows[1]);
        Assert.Contains("text Amount: 9 \n", shows[1]);
        Assert.Contains("wallet Hard: 9\nwallet Bread: 0\nwallet Meat: 0\nglobal", shows[2]);
        Assert.DoesNotContain("SpecializationUpgraded [cityName, Novgorod], [specializationName, Meat]", o);
    }

    // Each ground block of a market counts the houses around it, 10 cells for a market of 2 blocks: (16,8) reaches the new
    // house at (6,8) and (17,8) does not. The houses' income, 20 Soft with it (15 without), boosts the market's to
    // 1 + 2^1.35 * 20 * 0.25 = 13 Hard.
    [Fact]
    public void EachGroundBlockOfAMarketCountsTheHousesAroundIt()
    {
        var o = BuildingScreenTests.Run(BuildingScreenTests.Give(40000), "drag HouseBlock 6,8", "drag MarketBlock 16,8", "drag MarketBlock 17,8", "show",
            "wait 10", "tap 16 8", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Contains("building Market Hard: (16,1,8) (17,1,8)\nbuilding House Meat: (12,1,12)\nbuilding House Soft: (9,1,9) (10,1,9)\nbuilding House Soft: (6,1,8)\n", shows[1]);
        Assert.Contains("wallet Hard: 32\n", shows[2]);
    }
}
