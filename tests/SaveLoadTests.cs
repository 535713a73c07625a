using System;
using System.IO;
using System.Linq;
using Xunit;

public class SaveLoadTests
{
    // The city, wallets and blocks of the last `show` (a load places a building's blocks in another order).
    static string State(string output) => string.Join("\n", output[output.LastIndexOf("state: ")..].Split('\n')
        .Where(l => l.StartsWith("city: ") || l.StartsWith("wallet ") || l.StartsWith("building "))
        .Select(l => l.StartsWith("building ") ? l[..l.IndexOf(':')] + string.Concat(l[l.IndexOf(':')..].Split(' ').OrderBy(c => c)) : l.Trim()).OrderBy(l => l));

    [Fact]
    public void QuitThenStartAgainBringsBackTheCityItsBlocksAndWallets()
    {
        var saves = HostRun.Veteran();
        var first = HostRun.Run(saves, "drag HouseBlock 6,6", "wait 1", "show", "quit");
        Assert.Contains("building House Soft: (6,1,6)", first);

        var second = HostRun.Run(saves, "show", "quit");
        Assert.Equal(State(first), State(second));
        Assert.DoesNotContain("Exception", second);
    }

    [Fact]
    public void ASpoiltSaveFallsBackToANewCityAndNewPlayerData()
    {
        var saves = HostRun.NewSaves();
        var fresh = HostRun.Run(saves, "show", "drag HouseBlock 6,6", "wait 1", "quit");
        // The city file cut short (its text still deciphers, its JSON ends early), the player file not a cipher at all.
        var city = Path.Combine(saves, "NovgorodData.txt");
        var text = File.ReadAllText(city);
        File.WriteAllText(city, text[..(text.Length * 9 / 40 * 4)]);
        File.WriteAllText(Path.Combine(saves, "PlayerData.txt"), "spoilt");

        var o = HostRun.Run(saves, "show", "quit");
        Assert.Contains("[Exception] JsonReaderException", o);
        Assert.Contains("[Exception] FormatException", o);
        Assert.Contains("windows: Dialogue", o); // new player data: the tutorial begins again
        Assert.Equal(State(fresh), State(o));
    }
}
