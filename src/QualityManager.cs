/*
 * Holds three display switches plus the Unity quality level. Initialize sets defaults from the
 * platform and screen width, then subscribes to PlayerDataLoaded so prefs from a loaded player
 * file replace those defaults. ProgressController reads the same values back when it saves prefs.
 */
using UnityEngine;

public static class QualityManager
{
    static bool areRoadsUpdates;
    static bool doBlocksAnimates;
    static bool areCloudsEnabled;

    public static int GetQualityLevel() => QualitySettings.GetQualityLevel();
    public static void SetQualityLevel(int index)
    {
        QualitySettings.SetQualityLevel(index);
    }

    public static bool DoBlocksAnimates
    {
        get => doBlocksAnimates;
        set => doBlocksAnimates = value;
    }

    public static bool IsRoadUpdatable
    {
        get => areRoadsUpdates;
        set => areRoadsUpdates = value;
    }


    /// <summary>
    /// Only this setter calls CloudController.DisplayClouds. Initialize and onPlayerDataLoaded
    /// write the field directly and leave the cloud display as it was.
    /// </summary>
    public static bool AreCloudsEnabled
    {
        get => areCloudsEnabled;
        set
        {
            CloudController.Instance.DisplayClouds(value);
            areCloudsEnabled = value;
        }
    }



    public static void Initialize()
    {
        Debug.Log("Initialize Quality");
        EventAggregator.PlayerDataLoaded.Subscribe(onPlayerDataLoaded);

        // Roads and block animation start on everywhere. A mobile screen at most 1280 pixels wide,
        // such as 1080, gets level 0 and no clouds. Wider mobile screens and non-mobile platforms
        // get level 4 with clouds.
        if (Application.isMobilePlatform)
        {
            if (Screen.width <= 1280)
            {
                areRoadsUpdates = true;
                doBlocksAnimates = true;
                areCloudsEnabled = false;
                SetQualityLevel(0);
            }
            else
            {
                areRoadsUpdates = true;
                doBlocksAnimates = true;
                areCloudsEnabled = true;
                SetQualityLevel(4);
            }
        }
        else
        {
            areRoadsUpdates = true;
            doBlocksAnimates = true;
            areCloudsEnabled = true;
            SetQualityLevel(4);
        }
    }

    /// <summary>
    /// Expects a PlayerData with non-null Prefs as the first parameter, which the validation in
    /// loadPlayerData provides.
    /// </summary>
    static void onPlayerDataLoaded(params object[] parameters)
    {
        var data = parameters[0] as PlayerData;
        var prefs = data.Prefs;

        areRoadsUpdates = prefs.RoadsUpdateEnabled;
        doBlocksAnimates = prefs.BlockAnimationEnabled;
        areCloudsEnabled = prefs.CloudsEnabled;
        SetQualityLevel(prefs.QualityLevel);

    }
}
