/*
 * Settings screen widgets. Each handler applies its change at once to QualityManager or Settings,
 * then flags the controller so that the change is published on close. Show hides any LunguageFlag
 * button and sends a native message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreenView : FullScreenView
{
    public Toggle RoadsUpdatesToggle;
    public Toggle BlocksAnimatesToggle;
    public Toggle CloudsToggle;
    public Slider QualitySlider;
    public Slider SensitivitySlider;

    public SettingsScreenController controller;

    public override void Show()
    {
        base.Show();
        // Any child button named LunguageFlag is hidden each time the screen is shown.
        var buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].name.Equals("LunguageFlag"))
            {
                buttons[i].gameObject.SetActive(false);
            }
        }

        using (var java = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
        {
            java.CallStatic("ShowMsg", "setting");
        }

    }

    public override void Close()
    {
        base.Close();
    }

    public void OnQualityChanged()
    {
        // The cast truncates, so a slider value of 2.7 selects level 2.
        QualityManager.SetQualityLevel((int)QualitySlider.value);

        // Without a controller the change still applies, but no event is published on close.
        if (controller == null)
            return;

        controller.isQualitySliderChanged = true;
    }

    public void OnSensitivityChange()
    {
        Settings.Instance.ZoomAndRotateSensitivity = SensitivitySlider.value;

        if (controller == null)
            return;

        controller.isSensitivitySliderChanged = true;
    }

    public void OnBlocksAnimatesToggleChanged()
    {
        QualityManager.DoBlocksAnimates = BlocksAnimatesToggle.isOn;

        if (controller == null)
            return;

        controller.isBlocksToggleChanged = true;
    }

    public void OnRoadsUpdatesToggleChanged()
    {
        QualityManager.IsRoadUpdatable = RoadsUpdatesToggle.isOn;

        if (controller == null)
            return;

        controller.isRoadToggleChanged = true;
    }

    public void OnCloudsToggleChanged()
    {
        QualityManager.AreCloudsEnabled = CloudsToggle.isOn;

        if (controller == null)
            return;

        controller.isCloudToggleChanged = true;
    }

    public void OnSettingsButtonPressed()
    {
        UiController.ShowWindow(WindowName.Settings);
    }
}
