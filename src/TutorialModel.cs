/*
 * Holds the tutorial state: the steps, found as StepModel children, the current step, and feature
 * unlock flags. Initialize numbers the steps and tags each with the CityIndex of its nearest
 * CityPointer. It indexes progress steps by the localization keys in their goal text. It restores
 * the current step from saved progress and replays the unlocking actions of all earlier steps.
 * CityPointer marks a subtree of steps as belonging to one city.
 */
using System.Collections.Generic;
using UnityEngine;
using Singleton;

[ExecuteInEditMode]
public class CityPointer : MonoBehaviour
{
    public int CityIndex;

    string cityName;

    public string CityName
    {
        get { return cityName; }
    }
}

public class TutorialModel : Singleton<TutorialModel>
{
    public StepModel CurrentStepModel;
    public StepModel[] Steps;
    public bool IsFirstFloorAllowed;
    public bool IsDragNDropEnabled;
    public bool IsMarketPlaceUnlocked;
    public bool IsBuildingScreenUnlocked;

    [SerializeField]  bool isNavigationUnlocked;
    [SerializeField]  bool isEditingUnlocked;

    Dictionary<string, StepModel> stepByKey; 

    public bool IsNavigationUnlocked { get { return isNavigationUnlocked; } set { isNavigationUnlocked = value; }  }
    public bool IsEditingUnlocked { get { return isEditingUnlocked; } set { isEditingUnlocked = value; } }

    public bool IsTutorialFinished;

    public override void OnInitialize() { }

    public void Initialize()
    {
        initBase();

        // A first run starts at step 0. Otherwise the saved step name is tried first, with the
        // saved index as the fallback.
        if (ProgressController.IsFirstRun)
        {
            CurrentStepModel = Steps[0];
        }
        else
        {
            checkForExceptions();
            var data = ProgressController.PlayerData;
            if (!TryGetStep(data.Tutorial.StepName, out CurrentStepModel))
            {
                CurrentStepModel = Steps[data.Tutorial.StepID];
            }
        }

        // Replays the unlocking actions of each step before the current one. For example, current
        // ID 3 runs those of steps 0, 1 and 2.
        for (int i = 0; i < CurrentStepModel.ID; i++)
        {
            var actions = Steps[i].UnlockingActions(true);
            if (actions == null) continue;;
            foreach (var action in actions)
            {
                action();
            }
        }
        
        Debug.Log("tut step is " + CurrentStepModel.ID);
    }

    void initBase()
    {
        // Child order sets the step order and therefore the IDs.
        Steps = gameObject.GetComponentsInChildren<StepModel>();
        cacheStepsInfo();
        initDict();
    }

    void checkForExceptions()
    {
        // Saved progress at the last index, for example StepID 9 of 10 steps, marks the tutorial
        // finished.
        if (ProgressController.PlayerData.Tutorial.StepID + 1 == Steps.Length)
        {
            IsTutorialFinished = true;
        }
    }

    void cacheStepsInfo()
    {
        for (int i = 0; i < Steps.Length; i++)
        {
            Steps[i].ID = i;
            // Steps outside any CityPointer belong to city 0.
            var cityIndex = 0;
            if (Steps[i].GetComponentInParent<CityPointer>() != null)
            {
                cityIndex = Steps[i].GetComponentInParent<CityPointer>().CityIndex;
            }
            Steps[i].CityID = cityIndex;
        }
    }

    public StepModel GetStep(string key)
    {
        return stepByKey[key];
    }

    private void initDict()
    {
        stepByKey = new Dictionary<string, StepModel>();
        for (int i = 0; i < Steps.Length; i++)
        {
            // Only progress steps with non-empty goal text contribute keys. Each key maps to the
            // first step that contains it.
            if (!(Steps[i] is ProgressStepModel)) continue;
            if (Steps[i].Goaltext == string.Empty) continue;
            if (Steps[i].Goaltext == null) continue;
            var keys = Localization.GetAllKeysInString(Localization.GetFlatString(Steps[i].Goaltext));
            if (keys.Length == 0) continue;
            foreach (var key in keys)
            {
                // A duplicate key keeps the first step while playing and throws otherwise.
                if (stepByKey.ContainsKey(key))
                {
                    if(Application.isPlaying)
                        continue;
                    throw new DuplicateInDictionaryException("key " + key + "Was alredy added");
                }
                else
                {
                    stepByKey.Add(key,Steps[i]);
                }
            }
        }
    }

    public bool IsUnique(string name)
    {
        var count = 0;
        var children = gameObject.GetComponentsInChildren<StepModel>();
        foreach (var child in children)
        {
            if (child.gameObject.name == name)
            {
                count++;
            }
        }
        // True when at most one StepModel child has this object name. Children are read afresh
        // here rather than taken from Steps.
        return count <= 1;
    }

    /// <summary>
    /// Matches by GameObject name and returns the first match.
    /// </summary>
    bool TryGetStep(string name, out StepModel step)
    {
        for (int i = 0; i < Steps.Length; i++)
        {
            if (Steps[i].gameObject.name == name)
            {
                step = Steps[i];
                return true;
            }
        }
        step = null;
        return false;
    }

    public bool IsInCurrentCity
    {
        get
        {
            // Steps that ignore the city always count as in the current city. Otherwise the step's
            // CityID must match the current city's ID.
            var model = CurrentStepModel as TapOnTargetModel;
            if (model != null && model.IgnoreCity)
            {
                return true;
            }
            return CurrentStepModel.CityID == World.CurrentCity.ID;
        }
    }
}
