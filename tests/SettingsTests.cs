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

    // A shared popup (the not-implemented one) with a text of the caller's as its content; its "Got it" button closes it.
    static void Popup(Func<string, Type> t, string content)
    {
        dynamic ui = t("UiController").GetField("Instance").GetValue(null), model = Activator.CreateInstance(t("SharedPopupModel")), button = Activator.CreateInstance(t("ButtonModel"));
        (button.Text, button.IsDefault, button.Callback) = ("Common.GotIt", true, (Action)(() => ui.CloseCurrentWindow()));
        var engine = t("UiController").BaseType.Assembly;
        dynamic text = ((dynamic)Activator.CreateInstance(engine.GetType("UnityEngine.GameObject"), content, new Type[0])).AddComponent(engine.GetType("UnityEngine.UI.Text"));
        text.text = content;
        (model.TitleText, model.Button, model.ContentTransform) = ("NotImplementedScreen.Title", button, text.transform);
        t.Call("UiController", "ShowWindow", Enum.Parse(t("WindowName"), "NotImplemented"), new object[] { model });
    }

    // Actions queued behind the open windows: the first opens a popup, the second queues a third. The rest wait until that popup
    // closes too; a later popup shows only its own content.
    [Fact]
    public void QueuedUIActionsWaitForAWindowTheyOpenAndAPopupShowsOnlyItsOwnContent()
    {
        var ran = new List<string>();
        var o = HostRun.Run(HostRun.Veteran(), "wait 1", "click SettingsButton", (Action<Func<string, Type>>)(t =>
        {
            dynamic ui = t("UiController").GetField("Instance").GetValue(null);
            ui.AddUIAction((Action)(() => Popup(t, "first")));
            ui.AddUIAction((Action)(() => { ran.Add("second"); ui.AddUIAction((Action)(() => ran.Add("third"))); }));
        }), "click CloseButton", "show", (Action<Func<string, Type>>)(t => ran.Add("shown")), "click DefaultButton",
            (Action<Func<string, Type>>)(t => Popup(t, "next")), "show", "quit");
        var shows = o.Split("state: ");
        Assert.Equal(new[] { "shown", "second", "third" }, ran);
        Assert.Contains("windows: NotImplemented\n", shows[1]);
        Assert.Contains("text first: first", shows[1]);
        Assert.Contains("text next: next", shows[2]);
        Assert.DoesNotContain("text first", shows[2]);
    }
}
