using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class WorldMapTests
{
    // The player's earnings, put in the global wallets' pocket by the game's own global change.
    static Action<Func<string, Type>> Earn(long soft, long hard) => t =>
    {
        HostRun.Economy("ChangeGlobal", soft, 0)(t);
        HostRun.Economy("ChangeGlobal", hard, 1)(t);
    };

    [Fact]
    public void BuyingTheLockedCityPaysFromThePocketThenTheCities()
    {
        // Global Soft 4500 pocket + 1000 Novgorod, Hard 40 + 19; Moscow costs Soft 5000, Hard 50.
        var o = HostRun.Run(HostRun.Veteran(), "wait 1", Earn(4500, 40), "click GlobalMapButton", "wait 1", "click City1/Locked",
            "click BuyCityButton", "wait 1", "click City1/Active", "show", "click CrossButton", "click CloseButton", "show", "quit");
        Assert.Contains("CityUnlocked [cityName, Moscow], [unlockedCitiesCount, 2]", o);
        Assert.Contains("windows: City, Global", o);
        Assert.Contains("text Title: Moscow", o);
        // Novgorod keeps 500 and 9; Moscow's own 500 Soft now counts in the global wallets.
        Assert.Contains("wallet Soft: 500\nwallet Hard: 9\nwallet Meat: 0\nglobal Soft: 1000\nglobal Hard: 9\n", o);
    }

    [Fact]
    public void ACityShortOfACostOffersNoBuyAndTakesNothing()
    {
        // Soft is reached, Hard (19 of 50) is not; a second opening counts its costs anew.
        var o = HostRun.Run(HostRun.Veteran(), "wait 1", Earn(4000, 0), "click GlobalMapButton", "wait 1",
            "click City1/Locked", "click BuyCityButton", "click UnactiveButton", "click CrossButton",
            "click City1/Locked", "click BuyCityButton", "show", "quit");
        Assert.Equal(2, o.Split("error: no active object BuyCityButton").Length - 1);
        Assert.Contains("global Soft: 5000\nglobal Hard: 19\n", o);
        Assert.DoesNotContain("CityUnlocked", o);
    }

    [Fact]
    public void EnteringTheSecondCityAndComingBackBringsTheFirstBackAsItWas()
    {
        var saves = HostRun.Veteran();
        // Moscow unlocked as a purchase leaves it, kept by the save.
        HostRun.Run(saves, "wait 1", (Action<Func<string, Type>>)(t => t.Call("World", "SetCityUnlocked", 1)), "quit");
        var o = HostRun.Run(saves, "wait 1", "show", "click GlobalMapButton", "wait 1", "click City1/Active", "show",
            "click EnterButton", "wait 2", "show", "click GlobalMapButton", "wait 1", "click City0/Active", "click EnterButton", "wait 2", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Contains("text Title: Moscow\ntext BuildingsCount: 0\n", shows[2]);
        Assert.Matches(@"city: Moscow\nwindows: \n(.*\n)*wallet Soft: 500\nwallet Hard: 0\n", shows[3]);
        Assert.DoesNotContain("building ", shows[3]);
        Assert.Contains("CityChanged [cityName, Novgorod]", shows[3]);
        foreach (var show in new[] { shows[1], shows[4] })
        {
            Assert.Matches(@"city: Novgorod\n(.*\n)*wallet Soft: 1000\nwallet Hard: 19\n(.*\n)*building House Soft: \((10|9),1,9\) \((9|10),1,9\)\n", show);
            Assert.Equal("House Meat, House Soft, Market Hard", string.Join(", ", Regex.Matches(show, @"building ([\w ]+):").Select(m => m.Groups[1].Value).Order()));
        }
    }
}
