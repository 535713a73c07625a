/*
 * Runs the game twice on the same new saves: the first run must reach Novgorod idle and write the
 * player file, and the second must show the same city and Soft wallet lines.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartReachesTheFirstCityThenTheSavedOneComesBack()
    {
        var saves = HostRun.NewSaves();

        var first = HostRun.Run(saves, "wait 1", "tap 5 5", "show", "quit"); // the tutorial's welcome closed

        Assert.Contains("state: idle", first);
        Assert.Contains("city: Novgorod\n", first);
        Assert.Matches(@"wallet Soft: \d+", first);
        Assert.Contains("SessionStarted", first);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(saves, "PlayerData.txt")));

        var second = HostRun.Run(saves, "show", "quit");
        Assert.Equal(Line(first, "city: "), Line(second, "city: "));
        Assert.Equal(Line(first, "wallet Soft: "), Line(second, "wallet Soft: "));
    }

    static string Line(string output, string start)
    {
        foreach (var line in output.Split('\n'))
            if (line.StartsWith(start))
                return line.Trim();
        // Null when no line starts so, and two outputs that both lack the line still compare
        // equal.
        return null;
    }
}
