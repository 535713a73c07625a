/*
 * Drives one purchasable city area. Create spawns its dashboard prefab at the model's entrance
 * under the Entrances object and initializes it. A click opens the Area window, whose buy callback
 * moves the area to Proceccing and starts the timer. When the timer releases, the area is Unlocked
 * and unlock handlers and events are notified. SaveTimer copies timer progress back into the
 * model.
 */
using UnityEngine;

public class AreaController : MonoBehaviour
{
    [SerializeField]
    private AreaView view;
    [SerializeField]
    private TimerController timerController;

    public static Transform GetEntranceRootTransform
    {
        get
        {
            if (!isEntranceRootTransformCached)
            {
                EntranceRootTransform = GameObject.Find("Entrances").transform;
                return EntranceRootTransform;
            }
            return EntranceRootTransform;
        }
    }

    private void onTimerRelease()
    {
        SetState(TimeState.Unlocked);
    }

    public void Display(bool value)
    {
        // Only areas with an Id up to the unlocked count are shown: with 2 areas unlocked, Ids 0,
        // 1 and 2 qualify.
        bool isVisible = model.Id <= model.City.UnlockedAreasCount;
        view.Display(value && isVisible);
        // Locked shows the buy button and Proceccing shows the timer instead; Unlocked leaves both
        // as they are.
        switch (model.TimeState)
        {
            case TimeState.Locked:
                view.DisplayTimer(false);
                break;
            case TimeState.Proceccing:
                timerController.isVisible = value;
                view.DisplayTimer();
                break;
        }
    }

    public void OnAreaBuy()
    {
        UiController.Instance.CloseWindows();
        SetState(TimeState.Proceccing);
    }

    private void onButtonClick()
    {
        UiController.ShowWindow(WindowName.Area, model, new System.Action(OnAreaBuy));
    }

    private void StartTimer()
    {
        // The timer resumes from model.CurrentTime, so progress stored by SaveTimer continues
        // rather than restarting.
        timerController.Initialize(model.Duration, () => onTimerRelease(), false, 1, model.CurrentTime, null);
    }

    public void SetState(TimeState state)
    {
        model.TimeState = state;
        switch (state)
        {
            case TimeState.Locked:
                break;
            case TimeState.Proceccing:
                StartTimer();
                Display(true);
                break;
            case TimeState.Unlocked:
                // The dashboard and environment change only for the city on screen; the cleanup
                // call and the event run for any city.
                if (model.City.IsCurrent)
                {
                    view.Destroy();
                    Singleton.Singleton<EnvironmentController>.Instance.SetAreaState(model, true);
                }
                CleanupController.Instance.OnAreaUnlocked(model);
                EventAggregator.AreaUnlocked.Publish(model);

                Debug.Log("Entrance Unlocked");
                break;
        }
    }

    private void initialize(AreaModel area)
    {
        model = area;
        // A model loaded already in Proceccing restarts its countdown here, because SetState is
        // not called on load.
        if (model.TimeState == TimeState.Proceccing)
        {
            StartTimer();
        }
        view.AddButtonCallback(() => onButtonClick());

        // For the first area of city 0, the dashboard's parent is hidden.
        if (model.Id == 0 && model.City.ID == 0)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }

    public static AreaController Create(AreaModel area)
    {
        GameObject EntranceGO = Instantiate(Resources.Load("Prefabs/Objects/UiObjects/Dashboards/Area"),
                                            area.EntrancePosition, Quaternion.identity, GetEntranceRootTransform) as GameObject;

        AreaController Area = EntranceGO.GetComponentInChildren<AreaController>();
        Area.initialize(area);
        return Area;
    }

    public void SaveTimer()
    {
        model.CurrentTime = timerController.GetCurrentTime();
    }

    public static Transform FirstElement
    {
        get
        {
            return GetEntranceRootTransform.GetChild(0);
        }
    }

    private static bool isEntranceRootTransformCached = false;
    private static Transform EntranceRootTransform;

    private AreaModel model;

}
