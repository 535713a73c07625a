using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Issue 5: build, refused, move and remove blocks through the pointer commands. A veteran's city (TutorialTests)
// starts with one house of blocks (9,1,9) (10,1,9), 1000 Soft, the tutorial's market and Meat house.
public class BlockTests
{
    const string Others = "building Market Hard: (16,1,12)\nbuilding House Meat: (12,1,12)\n", Start = Others + "building House Soft: (9,1,9) (10,1,9)\n";

    // The Soft wallet and the buildings of a `show`, counted from the first.
    static string Shown(string output, Index show)
    {
        var s = output.Split("state: ")[1..][show];
        return Regex.Match(s, @"wallet Soft: \d+").Value + "\n" + string.Concat(Regex.Matches(s, @"building .*\n"));
    }

    [Fact]
    public void BlocksSideBySideFormOneBuildingAndOneOnTopRaisesIt()
    {
        // Then a house around (13,8), its blocks forward, right, left, back right and back but none forward left, back left or
        // forward right: an X blend, whose ground base is the empty one.
        var bases = new List<string>();
        Action<Func<string, Type>> based = t =>
        {
            var blocks = t("BuildController").GetField("Blocks").GetValue(null);
            var block = blocks.GetType().GetProperty("Item").GetValue(blocks, new object[] { 13, 1, 8 });
            bases.AddRange(((System.Collections.IEnumerable)block.GetType().GetField("decore").GetValue(block)).Cast<object>()
                .Select(g => (string)g.GetType().GetProperty("name").GetValue(g)));
        };
        var o = HostRun.Run(HostRun.Veteran(), "drag HouseBlock 11,9", "show", "drag HouseBlock 11,9", "show", BuildingScreenTests.Give(2000),
            "drag HouseBlock 13,9", "drag HouseBlock 13,8", "drag HouseBlock 14,8", "drag HouseBlock 12,8", "drag HouseBlock 14,7", "drag HouseBlock 13,7", based, "quit");
        Assert.Equal("wallet Soft: 940\n" + Others + "building House Soft: (9,1,9) (10,1,9) (11,1,9)\n", Shown(o, 0));
        Assert.Equal("wallet Soft: 660\n" + Others + "building House Soft: (9,1,9) (10,1,9) (11,1,9) (11,2,9)\n", Shown(o, 1));
        Assert.Contains("NewHighPointAchieved [cityName, Novgorod], [hight, 2]", o);
        Assert.Contains("EmptyDecore(Clone)", bases);
        Assert.DoesNotContain("Basemant_Singleton(Clone)", bases);
    }

    [Fact]
    public void RefusedDropsDeleteThePreviewPayNothingAndSayWhy()
    {
        Action<Func<string, Type>> firstFloorClosed = t =>
        {
            var model = t("TutorialModel");
            model.GetField("IsFirstFloorAllowed").SetValue(model.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null), false);
        };
        // Then the market is raised to 4 floors (0.55 M, 28.8 M and 1.01 B); a fifth would cost 100 * 148^3 * 5^2 * 4 = 32.4 B.
        var o = HostRun.Run(HostRun.Veteran(), "drag MarketBlock 7,6", "show", "drag HouseBlock 8,12 HouseBlock", firstFloorClosed, "drag HouseBlock 11,9", "show",
            BuildingScreenTests.Give(1_999_999_000), "drag MarketBlock 16,12", "drag MarketBlock 16,12", "drag MarketBlock 16,12", "show", "drag MarketBlock 16,12", "show", "quit");
        Assert.Matches(@"text Speech: (Not enough money!|We need more coins\.|Collect some income first\.)", o);
        Assert.Contains("text Speech: The ground floor is not open yet.", o);
        Assert.Equal("wallet Soft: 1000\n" + Start, Shown(o, 0));
        Assert.Equal("wallet Soft: 1000\n" + Start, Shown(o, 1));
        Assert.StartsWith("wallet Soft: 962881600\nbuilding Market Hard: (16,1,12) (16,2,12) (16,3,12) (16,4,12)\n", Shown(o, 2));
        Assert.Equal(Shown(o, 2), Shown(o, 3));
    }

    [Fact]
    public void AHeldBlockLiftsWithItsPriceRefundedAndIsDroppedElsewhereOrInTheBin()
    {
        // The cells with a road drawn; the roads come back as they were once the block is gone.
        var roads = new List<string>();
        Action<Func<string, Type>> drawn = t => roads.Add(string.Concat(((Array)t("BuildController").GetField("Roads").GetValue(null))
            .Cast<object>().Select(r => r != null && t("Road").GetField("roadGO").GetValue(r) != null ? 'r' : '.')));
        // Lifting refunds the 60 it cost in the house; alone at (12,7) it costs 20.
        var o = HostRun.Run(HostRun.Veteran(), drawn, "drag HouseBlock 11,9", "drag 11,9 12,7 1", "show", "drag 12,7 HouseBlock 1", "show", drawn, "quit");
        Assert.Equal("wallet Soft: 980\n" + Start + "building House Soft: (12,1,7)\n", Shown(o, 0));
        Assert.Equal("wallet Soft: 1000\n" + Start, Shown(o, 1));
        Assert.Equal(roads[0], roads[1]);
    }
}
