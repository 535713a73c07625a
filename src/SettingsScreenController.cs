/*
 * Settings window controller. On first opening it copies saved preferences into the view's
 * widgets. SettingsScreenView raises the change flags, and on close each raised flag publishes the
 * matching setting's current value, after which all flags are reset.
 */
using UnityEngine;

public class SettingsScreenController : WindowController
{
    public static SettingsScreenController Instance;
    bool isInitialized;

    public bool isRoadToggleChanged;
    public bool isBlocksToggleChanged;
    public bool isCloudToggleChanged;
    public bool isQualitySliderChanged;
    public bool isSensitivitySliderChanged;

    void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
        // Widgets are filled from saved prefs only on the first Invoke; later openings keep the
        // widgets' current values.
        if (isInitialized)
            return;

        isInitialized = true;

        var prefs = ProgressController.PlayerData.Prefs;

        (View as SettingsScreenView).QualitySlider.value = prefs.QualityLevel;
        (View as SettingsScreenView).SensitivitySlider.value = Settings.Instance.ZoomAndRotateSensitivity;
        (View as SettingsScreenView).BlocksAnimatesToggle.isOn = prefs.BlockAnimationEnabled;
        (View as SettingsScreenView).RoadsUpdatesToggle.isOn = prefs.RoadsUpdateEnabled;
        (View as SettingsScreenView).CloudsToggle.isOn = prefs.CloudsEnabled;
    }

    public override void Invoke()
    {
        base.Invoke();
        Initialize();
    }

    public override void Close()
    {
        // Each raised flag sends one event with the current value, so a toggle flipped twice still
        // sends once with its final state.
        if (isRoadToggleChanged)
            EventAggregator.RoadUpdateToggleSwithed.Publish(QualityManager.IsRoadUpdatable);

        if (isBlocksToggleChanged)
            EventAggregator.BlocksAnimationToggleSwithed.Publish(QualityManager.DoBlocksAnimates);

        if (isCloudToggleChanged)
            EventAggregator.CloudsToggleSwithed.Publish(QualityManager.AreCloudsEnabled);

        if (isQualitySliderChanged)
            EventAggregator.QualityLevelSelected.Publish(QualityManager.GetQualityLevel());

        if (isSensitivitySliderChanged)
            EventAggregator.SensitivityLevelSelected.Publish(Settings.Instance.ZoomAndRotateSensitivity,
                UiModel.Instance.actualScreenDiagonal);

        // Flags are reset before the base close, so the next session starts with no pending
        // events.
        clearFlags();

        base.Close();
    }

    void clearFlags()
    {
        isRoadToggleChanged = false;
        isBlocksToggleChanged = false;
        isCloudToggleChanged = false;
        isQualitySliderChanged = false;
        isSensitivitySliderChanged = false;
    }
}
