/*
 * Plays the purchase of a locked city area on a veteran's saves: the area window, the payment, the
 * unlock timer and what can be built once it ends. Splitting the output on "state: " puts the nth
 * show at index n. The third test restarts on the same saves with --later to move time forward
 * past the save.
 */
using System;
using Xunit;

public class AreaTests
{
    [Fact]
    public void BuyingALockedAreaUnlocksItWhenItsTimerEndsAndItsCellsTakeBlocks()
    {
        var o = HostRun.Run(HostRun.Veteran(), "show", "click View/BuyButton", "show", "click BuyButton", "drag HouseBlock 12,15", "wait 2", "show",
            "wait 1000", "drag HouseBlock 12,15", "wait 2", "show", "quit").Split("state: ");
        Assert.Contains("area 1: Locked, entrance button", o[1]);
        Assert.Contains("area 2: Locked\n", o[1]);
        Assert.Contains("windows: Area", o[2]);
        Assert.Contains("text Title: Sloboda", o[2]);
        Assert.Contains("text Price: 500", o[2]);
        Assert.Contains("wallet Soft: 500", o[3]);
        // 500 of the 1000 Soft is paid, and a few seconds in the timer reads 14m 5Xs, so it runs
        // about 15 minutes. Meanwhile a block dragged onto (12,15) is not placed.
        Assert.Matches(@"area 1: Proceccing, entrance 14m 5\ds", o[3]);
        Assert.DoesNotContain("(12,1,15)", o[3]);
        Assert.Contains("AreaUnlocked [cityName, Novgorod], [areaID, 1]", o[3]);
        Assert.Contains("area 1: Unlocked\n", o[4]);
        Assert.Contains("area 2: Locked, entrance button", o[4]);
        Assert.Contains("building House Soft: (12,1,15)", o[4]);
    }

    [Fact]
    public void ShortOfSoftTheMoneyPopupOpensAndNothingIsPaidOrUnlocked()
    {
        var o = HostRun.Run(HostRun.Veteran(), HostRun.Economy("Change", -800), "click View/BuyButton", "click BuyButton", "show", "click RewardButton", "click CrossButton",
            "click RewardedButton", "click CrossButton", "show", "quit").Split("state: ");
        Assert.Contains("windows: NotEnoughMoney, Area", o[1]);
        Assert.Contains("text Title: Not enough money", o[1]);
        Assert.Contains("global Soft: 200", o[1]);
        // This text spans the four clicks between the two shows, and each of the two reward
        // buttons logs MainActivity.ShowMsg(buy) once.
        Assert.Equal(2, o[1].Split("MainActivity.ShowMsg(buy)").Length - 1);
        Assert.Contains("wallet Soft: 200", o[2]);
        Assert.Contains("area 1: Locked, entrance button", o[2]);
    }

    [Fact]
    public void ARunningTimerGoesOnAfterARestartLessTheTimeAway()
    {
        var saves = HostRun.Veteran();
        HostRun.Run(saves, "click View/BuyButton", "click BuyButton", "wait 100", "quit");
        // 900 s less the 100 s waited and the 300 s away leaves 500 s, shown as 8m 20s; the
        // pattern allows for seconds lost inside the runs.
        Assert.Matches(@"area 1: Proceccing, entrance 8m [1-2]\ds", HostRun.Run(new[] { "--saves", saves, "--later", "300" }, "show", "quit"));
        var o = HostRun.Run(new[] { "--saves", saves, "--later", "900" }, "show", "quit");
        // 900 s away is more than the 500 s left, so the area is unlocked and the next area's
        // entrance opens.
        Assert.Contains("area 1: Unlocked\n", o);
        Assert.Contains("area 2: Locked, entrance button", o);
    }
}
