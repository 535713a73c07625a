using System;
using System.Collections.Generic;
using Xunit;

public class SettingsTests
{
    // What the game applies: clouds shown, roads updated with each block, the camera's zoom and turn gain.
    static Action<Func<string, Type>> Applied(List<string> into) => t =>
    {
        dynamic clouds = t("CloudController").GetField("Instance").GetValue(null), settings = t("Settings").GetProperty("Instance").GetValue(null);
        into.Add(FormattableString.Invariant($"{clouds.CloudsGO.activeSelf} {t("QualityManager").GetProperty("IsRoadUpdatable").GetValue(null)} {settings.ZoomAndRotateSensitivity}"));
    };

    [Fact]
    public void ChangedSettingsApplyAtOnceAndComeBackAtTheNextStart()
    {
        var saves = HostRun.Veteran();
        var seen = new List<string>();
        var first = HostRun.Run(saves, "wait 1", Applied(seen), "click SettingsButton", "click CloseButton", "show",
            "click SettingsButton", "click CloudsToggle", "click RoadsUpdatesToggle", "slide SensitivitySlider 1.5", Applied(seen), "click CloseButton", "quit");
        // Opened and closed untouched, the controls show the player's default preferences: no settings event.
        Assert.DoesNotMatch("Swithed|LevelSelected", first[..first.IndexOf("state: ")]);
        Assert.Contains("CloudsToggleSwithed [value, True]", first);
        Assert.Contains("RoadUpdateToggleSwithed [value, False]", first);
        Assert.Contains("SensitivityLevelSelected [sensitivityLevel, 1.5]", first);

        var second = HostRun.Run(saves, "wait 1", Applied(seen), "click SettingsButton", "show", "quit");
        Assert.Equal(new[] { "False True 1", "True False 1.5", "True False 1.5" }, seen);
        Assert.Contains("slider SensitivitySlider: 1.5\ntoggle RoadsUpdatesToggle: off\ntoggle BlocksAnimatesToggle: on\ntoggle CloudsToggle: on\n", second);
    }
}
