/*
 * Base data for a tutorial step, which can also build the actions that switch game features on or
 * off. getPostAction maps a FeatureType to a closure that sets a tutorial flag, toggles UI objects
 * or the first area, or sets the hint or build state to the given value. UnlockingActions builds
 * these closures from Features. MutingActions and UnmutingActions build them from an attached
 * FeatureMuteData, with false and true. Mute adds that component if it is missing and records
 * features in it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Singleton;

public class StepModel : MonoBehaviour {

    public int ID;
    [HideInInspector]
    public int CityID;

    [HideInInspector]
    public bool hasProgress;
    [HideInInspector]
    public bool isProgressBarTextVisible;
    [HideInInspector]
    public bool isGoalVisiable;
    [HideInInspector]
    public string Goaltext;
    [HideInInspector]
    public bool hasCompleteAnimation;
    [HideInInspector]
    public bool hasShowUpAnimation;
    [HideInInspector]
    public bool hasLockedUIElement;

    public GameObject[] UIElementsGOs;
    public List<FeatureType> Features;

    /// <summary>
    /// Each closure captures value, so one feature gives either an unlock or a lock action; none
    /// and unlisted types give null, which still goes into the action lists.
    /// </summary>
    Action getPostAction(FeatureType feature, bool value = true) {
        switch (feature) {
            case FeatureType.none:
                return null;

            case FeatureType.MarketScreen:
            return () => {
                TutorialModel.Instance.IsMarketPlaceUnlocked = value;
                if (value) {
                    EventAggregator.MarketScreenUnlocked.Publish();
                }
            };

            case FeatureType.BuildingScreen:
            return () => {
                Debug.Log("IsBuildingScreenUnlocked : " + value);
                TutorialModel.Instance.IsBuildingScreenUnlocked = value;
            };

            case FeatureType.Editing:
            return () => {
                TutorialModel.Instance.IsEditingUnlocked = value;
            };

            case FeatureType.CameraScroll:
            return () => {
                Singleton<TutorialModel>.Instance.IsNavigationUnlocked = value;
            };

            case FeatureType.UiElement:
            return () => {
                // UIElementsGOs is read when the action runs, not when it is built.
                for (int i = 0; i < UIElementsGOs.Length; i++) {
                    UIElementsGOs[i].SetActive(value);
                }
            };

            case FeatureType.Area:
            return () => {
                AreaController.FirstElement.gameObject.SetActive(value);
            };

            case FeatureType.FirstFloor:
            return () => {
                Singleton<TutorialModel>.Instance.IsFirstFloorAllowed = value;

            };

            case FeatureType.Build:
            return () => {
                IngameController.Instance.SetHouseBlockItemState(value);
            };

            case FeatureType.Hints:
            return () => {
                Singleton<HintController>.Instance.IsEnabled = value;
            };

            default:
            return null;
        }
    }

    public List<Action> UnlockingActions(bool value = true) {
        var actions = new List<Action>();
        if (Features.Count != 0) {
            foreach (var feature in Features) {
                actions.Add(getPostAction(feature, value));
            }
        }
        return actions;
    }

    public List<Action> MutingActions {
        get {
            // Muting passes false, which switches the listed features off.
            return mutableActions(false);
        }
    }

    public List<Action> UnmutingActions {
        get {
            return mutableActions(true);
        }
    }

    List<Action> mutableActions(bool value) {
        var actions = new List<Action>();
        // Without a FeatureMuteData component, both MutingActions and UnmutingActions return an
        // empty list.
        var mutingComponent = GetComponent<FeatureMuteData>();

        if (mutingComponent != null) {
            foreach (var feature in mutingComponent.Features) {
                actions.Add(getPostAction(feature, value));
            }
        }

        return actions;
    }

    public void Mute(params FeatureType[] features) {
        //get or add component
        var mutingComponent = gameObject.GetComponent<FeatureMuteData>() == null ?
            gameObject.AddComponent<FeatureMuteData>() : gameObject.GetComponent<FeatureMuteData>();

        // Features that are already recorded are skipped by FeatureMuteData.Add.
        foreach (var feature in features) {
            mutingComponent.Add(feature);
        }
    }
}
