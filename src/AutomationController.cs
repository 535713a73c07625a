/*
 * Keeps one countdown TimerController per automated city and drives the countdown view for the
 * city being shown. CreateTimers rebuilds the map for every city whose bank is flagged automated.
 * CreateTimer adds or replaces a single entry. When a timer runs out, onTimerRelease zeroes the
 * city's stored time and clears its flag. On each level load, setView moves the tick handler to
 * the current city's timer and publishes whether automation is running. CreateTimers must have run
 * before setView, so that TimerByCity exists.
 */
using System.Collections.Generic;
using Singleton;
using UnityEngine;

public class AutomationController : Singleton<AutomationController>
{
    [SerializeField]
    private AutomationTimerView view;

    public Dictionary<City, TimerController> TimerByCity;
    private TimerController currentCityTimerController;

    private void Start()
    {
        EventAggregator.LevelLoaded.Subscribe(onLevelLoaded);
    }

    private void OnDestroy()
    {
        EventAggregator.LevelLoaded.Unsubscribe(onLevelLoaded);
    }

    /// <summary>
    /// The time left is spent; for the current city the view and an event are updated as well.
    /// </summary>
    private void onTimerRelease(City city)
    {
        city.Bank.CurrentAutomationTime = 0;
        if (city == World.CurrentCity)
        {
            city.Bank.IsAutomated = false;
            //update ui
            view.SetState(false);
            EventAggregator.CurrentCityAutomationExpired.Publish();
        }
        else
        {
            city.Bank.IsAutomated = false;
        }
    }

    private void onTimerTick(float currentTime)
    {
        view.UpdateElements(currentTime);
    }

    private void onLevelLoaded()
    {
        setView();
    }

    private void setView()
    {
        bool state = World.CurrentCity.Bank.IsAutomated;
        view.SetState(state);

        // Detaches the view from the previously shown city's timer so its ticks stop updating this
        // view; that timer keeps counting.
        if (currentCityTimerController != null)
            currentCityTimerController.SetOnTick(null);

        // A city never automated has no entry: the view state is still set, but no automation
        // event is published.
        if (TimerByCity.ContainsKey(World.CurrentCity))
        {
            currentCityTimerController = TimerByCity[World.CurrentCity];

            if (state == true)
            {
                view.Initialize(currentCityTimerController.GetCurrentTime());

                currentCityTimerController.SetOnTick(onTimerTick);

                EventAggregator.CurrentCityAutomationStarted.Publish();
            }
            else
            {
                EventAggregator.CurrentCityAutomationExpired.Publish();
            }
        }
    }

    public void CreateTimer(City city)
    {
        var timer = gameObject.AddComponent<TimerController>();
        // Duration is hours times SecondsPerHour, so an AutomationDuration of 2 gives 7200. The
        // city's stored CurrentAutomationTime is passed as the last argument.
        timer.Initialize(Settings.Instance.AutomationDuration * Settings.SecondsPerHour,
            () =>
            {
                onTimerRelease(city);
            }, false, 1f, city.Bank.CurrentAutomationTime);

        // CreateTimers must run first so that TimerByCity exists. A city automated again replaces
        // its expired timer.
        TimerByCity[city] = timer;

        // For other cities the timer runs without being shown, and their IsAutomated flag is left
        // as it is.
        if (city == World.CurrentCity)
        {
            city.Bank.IsAutomated = true;

            currentCityTimerController = timer;

            setView();
        }
    }

    public void CreateTimers()
    {
        TimerByCity = new Dictionary<City, TimerController>();

        foreach (var item in World.Instance.AllCities)
        {
            if (item.Bank.IsAutomated)
            {
                CreateTimer(item);
            }
        }
    }
}
