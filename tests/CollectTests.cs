using Xunit;

// Issue 6: a full dashboard pays on a tap; a tap before it is full pays nothing.
public class CollectTests
{
    [Fact]
    public void ATapOnAFullBuildingCollectsOnce()
    {
        // The start's house of two blocks pays 10 Soft every 5 seconds.
        var o = HostRun.Run(HostRun.Veteran(), "wait 6", "tap 10 9", "show", "tap 10 9", "show", "quit");
        var shows = o.Split("state: ");
        Assert.Contains("text Amount: 1,01 K", shows[1]);
        Assert.Contains("wallet Soft: 1010", shows[1]);
        Assert.Matches("sounds: .*Collect", shows[1]);
        Assert.Contains("global Soft: 1010", shows[2]);
        Assert.DoesNotContain("Collect", shows[2]);
    }
}
