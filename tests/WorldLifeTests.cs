using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Issue 15: the camera, the townspeople and the sound. The veteran's city has a house at (10,1,9) (9,1,9),
// the tutorial's market (16,1,12) and Meat house (12,1,12), the view on (10,10).
public class WorldLifeTests
{
    static float F(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void BuildingKeepsTheViewADragOnTheGroundPansItAndTwoFingersZoomAndTurnIt()
    {
        var o = HostRun.Run(HostRun.Veteran(), "drag HouseBlock 11,9", "show", "drag 11,11 7,7", "wait 2", "show", "pinch 2 90", "show", "quit");
        var views = Regex.Matches(o, @"camera: .*").Select(m => m.Value).ToArray();
        Assert.Equal("camera: (10,10) turn 0 view 60", views[0]);
        // The pressed ground point comes back under the finger, and the view glides on after the release.
        var pan = Regex.Match(views[1], @"camera: \(([\d.]+),\1\) turn 0 view 60$");
        Assert.True(pan.Success && F(pan.Groups[1].Value) > 14, views[1]);
        Assert.Equal(views[1].Replace("turn 0 view 60", "turn 45 view 40"), views[2]);
    }

    [Fact]
    public void ThreeCitizensAHouseWalkOnTheRoads()
    {
        // The roads, and the straight tiles (any of their look variants) that carry a waypoint: none, walkers turn only at
        // corners, junctions and ends.
        var roads = new HashSet<(int, int)>();
        var straightStops = new List<string>();
        Action<Func<string, Type>> drawn = t =>
        {
            var grid = (Array)t("BuildController").GetField("Roads").GetValue(null);
            for (int x = 0; x < grid.GetLength(0); x++)
                for (int z = 0; z < grid.GetLength(1); z++)
                    if (grid.GetValue(x, z) is object r && (bool)t("Road").GetField("flag").GetValue(r))
                    {
                        roads.Add((x, z));
                        var type = t("Road").GetField("type").GetValue(r).ToString();
                        if (type.StartsWith("Road_Hor") || type.StartsWith("Road_Vert"))
                            if (t("Road").GetField("Waypoint").GetValue(r) != null) straightStops.Add(type);
                    }
        };
        var o = HostRun.Run(HostRun.Veteran(), "drag HouseBlock 14,9", "show", "wait 3", "show", drawn, "quit");
        var walks = Regex.Matches(o, @"citizens:(.*)").Select(m => Regex.Matches(m.Groups[1].Value, @"\(([\d.]+),([\d.]+)\)")
            .Select(c => (F(c.Groups[1].Value), F(c.Groups[2].Value))).ToArray()).ToArray();
        Assert.Equal(9, walks[1].Length);
        Assert.All(walks[1], c => Assert.Contains(((int)MathF.Round(c.Item1), (int)MathF.Round(c.Item2)), roads));
        // On a road's middle line, give or take the 0.03 a walker may pass its waypoint by.
        Assert.All(walks[1], c => Assert.True(MathF.Min(MathF.Abs(c.Item1 - MathF.Round(c.Item1)), MathF.Abs(c.Item2 - MathF.Round(c.Item2))) < 0.05f, c.ToString()));
        Assert.NotEqual(walks[0], walks[1]);
        Assert.Empty(straightStops);
    }

    [Fact]
    public void MovesBuildingAndButtonsSoundAndTheMusicComesBackAfterItsSilence()
    {
        var o = HostRun.Run(HostRun.Veteran(), "show", "drag HouseBlock 11,9", "show", "wait 125", "show", "wait 60", "show", "click SettingsButton", "show", "quit");
        var sounds = Regex.Matches(o, @"sounds: (.*)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal("Ingame, Environment", sounds[0]);
        Assert.Matches(@"^(Move, )+Build$", sounds[1]);
        Assert.Equal("", sounds[2]);
        Assert.Equal("Ingame", sounds[3]);
        Assert.Equal("Button", sounds[4]);
    }
}
