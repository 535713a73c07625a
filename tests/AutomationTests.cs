using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AutomationTests
{
    // The player's earnings, as the game's own global change hands them out.
    static Action<Func<string, Type>> Earn(int currency, long amount) => HostRun.Economy("ChangeGlobal", amount, currency);
    static readonly object[] Automate = { "click AutomationButton", "click AutomateButton", HostRun.AutomationFinish };
    static dynamic Bank(Func<string, Type> t) => ((dynamic)t("World").GetField("CurrentCity").GetValue(null)).Bank;
    // The player's Soft total after each show (the city's own wallet is hidden under a window).
    static long[] Soft(string o) => Regex.Matches(o, @"global Soft: (\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToArray();
    static long Revenue(string o) => long.Parse(Regex.Match(o, @"softRevenue, (\d+)").Groups[1].Value);
    static string[] At(string saves, double later) => new[] { "--saves", saves, "--later", later.ToString(System.Globalization.CultureInfo.InvariantCulture) };
    static object[] Steps(params object[] s) => s.SelectMany(x => x as System.Collections.Generic.IEnumerable<object> ?? new[] { x }).ToArray();
    // The ad SDK stand-in's test hooks: a video loaded (SetLoadedForTest true), the shown one watched to its end (FinishForTest).
    static Action<Func<string, Type>> Ads(string hook, params object[] args) =>
        t => t("AppodealProvider").GetInterfaces()[1].Assembly.GetType("AppodealAds.Unity.Api.Appodeal").GetMethod(hook).Invoke(null, args);
    // From Novgorod into Moscow through the world map.
    static readonly object[] ToMoscow = { "click GlobalMapButton", "wait 1", "click City1/Active", "click EnterButton", "wait 3" };
    // Moscow bought with the player's money and automated, then back to Novgorod.
    static readonly object[] MoscowAutomated = Steps("wait 2", Earn(0, 4500), Earn(1, 40), "click GlobalMapButton", "wait 1", "click City1/Locked", "wait 1",
        "click BuyCityButton", "wait 1", ToMoscow.Skip(1), Automate, ToMoscow.Take(2), "click City0/Active", "click EnterButton", "wait 3");

    [Fact]
    public void TheAnswerAutomatesTheCityItEarnsWithoutTapsAndAwayThenExpiresAndCanBeAutomatedAgain()
    {
        long revenue = 0;
        var o = HostRun.Run(HostRun.Veteran(), Steps("wait 2", "click AutomationButton", "click AutomateButton", "show", HostRun.AutomationFinish, "show",
            "wait 11", "show", "pause 600", (Action<Func<string, Type>>)(t => revenue = (long)Bank(t).Wallets[0].Revenue), "show",
            "pause 6550", "wait 60", "show", (Action<Func<string, Type>>)(t => Assert.False((bool)Bank(t).IsAutomated)), Automate, "show", "quit"));
        var shows = o.Split("state: ").Skip(1).ToArray();
        var soft = Soft(o);
        Assert.Contains("ShowMsg(Automation)", o);
        Assert.Contains("windows: Automation", shows[0]);
        Assert.DoesNotContain("text Time", shows[0]);
        Assert.Contains("text Time: 2h", shows[1]);
        Assert.True(soft[2] > soft[1]);
        Assert.True(revenue > 0);
        Assert.Equal(soft[2] + revenue * 6, soft[3]);
        Assert.DoesNotContain("text Time", shows[4]);
        Assert.Contains("text Time: 2h", shows[5]);
    }

    [Fact]
    public void AwayLongerThanTheTimeLeftPaysOnlyTheTimeLeftEndsAutomationAndAFailedVideoPaysNoDouble()
    {
        var saves = HostRun.Veteran();
        var first = HostRun.Run(saves, Steps("wait 2", Automate, "show", "quit"));
        var o = HostRun.Run(At(saves, 86400), "show", "wait 2", "click DailyDoubleButton", "wait 6", "show", "click DefaultButton", "click AutomationButton", "show", "quit");
        long revenue = Revenue(o), paid = Soft(o)[0] - Soft(first)[0];
        Assert.InRange(paid, revenue * 71, revenue * 72);
        Assert.DoesNotContain("text Time", o);
        Assert.Contains("windows: SomethingWentWrong, DailyDouble", o);
        Assert.Contains("Video unavailable", o);
        Assert.Equal(Soft(o)[0], Soft(o)[2]);
        Assert.Contains("windows: Automation", o);
    }

    [Fact]
    public void AWatchedVideoDoublesTheAwayEarningsOnceACalendarDay()
    {
        var saves = HostRun.Veteran();
        double evening = (DateTime.Today.AddHours(23.5) - DateTime.Now).TotalSeconds;
        // Moscow, automated too, offers its own double on the way.
        var first = HostRun.Run(At(saves, evening), Steps(MoscowAutomated, Automate, "show", "quit"));
        var o = HostRun.Run(At(saves, evening + 3600), Steps("show", "wait 2", "show", Ads("SetLoadedForTest", true), "click DailyDoubleButton", "wait 2", "show",
            Ads("FinishForTest"), "show", "click ConfirmButton", ToMoscow, Ads("SetLoadedForTest", true), "click DailyDoubleButton", "wait 2", Ads("FinishForTest"), "quit"));
        long away = Revenue(o) * 36;
        Assert.Equal(Soft(first)[0] + away, Soft(o)[0]);
        Assert.Contains("windows: DailyDouble", o);
        Assert.Contains($"text Amount: {away} ", o);
        Assert.Contains($"text Amount: {2 * away} ", o);
        // No double while the video plays; once it is watched, the double, and at most one collection of the automated house meanwhile.
        Assert.InRange(Soft(o)[2] - Soft(o)[1], 0, Revenue(o) * 5);
        Assert.InRange(Soft(o)[3] - Soft(o)[1], away, away + Revenue(o) * 5);
        Assert.Equal(2, Regex.Matches(o, "AppodealShow").Count);
        var next = HostRun.Run(At(saves, evening + 5400), "wait 2", "show", "click DailyDoubleButton", "quit");
        Assert.Contains("windows: DailyDouble", next);
        Assert.Contains("error: no active object DailyDoubleButton", next);
    }

    [Fact]
    public void ACityAutomatedBeforeAStartElsewhereShowsItsTimeWhenThePlayerEntersIt()
    {
        var saves = HostRun.Veteran();
        // Moscow automated and left for Novgorod before the quit.
        HostRun.Run(saves, Steps(MoscowAutomated, "quit"));
        var o = HostRun.Run(saves, Steps("wait 2", ToMoscow, "click ConfirmButton", "show", "wait 120", "show", "quit"));
        var times = Regex.Matches(o, "text Time: (.*)").Select(m => m.Groups[1].Value).ToArray();
        // The time left, and two minutes later less of it.
        Assert.Equal(2, times.Length);
        Assert.All(times, time => Assert.StartsWith("1h 5", time));
        Assert.NotEqual(times[0], times[1]);
    }
}
