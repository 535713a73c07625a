/*
 * Ties a step controller's run to the step's city being the current one. OnStepStart subscribes to
 * city changes once and runs the controller straight away if its city is already current. A later
 * switch to that city runs it again, and a switch away restarts it only after a run that
 * succeeded. OnStepEnd drops the subscription, so the next step start subscribes again.
 */
using System;
using UnityEngine;

public class CityRequiring {

    StepController controller;
    /// <summary>
    /// Set only when Run returns without throwing; a switch away restarts the controller only while
    /// this is set.
    /// </summary>
    bool isSuccesfullyStarted;

    bool isSubscribed;

    public CityRequiring(StepController controller) {
        this.controller = controller;
    }

    public void OnStepStart() {
        if (!isSubscribed) {
            EventAggregator.CityChanged.Subscribe(onCityChanged);
            isSubscribed = true;
        }

        if (!City.GetByID(controller.model.CityID).IsCurrent) {
            return;
        }

        onRequiredCityOpened();
    }

    public void OnStepEnd() {
        EventAggregator.CityChanged.UnsubscribeDelayed(onCityChanged);
        isSubscribed = false;
    }

    public void onRequiredCityOpened() {
        try {
            controller.Run();
            isSuccesfullyStarted = true;
        } catch (Exception e) {
            Debug.LogError(e);
            controller.FailStep();
        }
    }

    void onCityChanged(object[] parameters) {
        var currentCity = parameters[0] as City;
        if (currentCity == City.GetByID(controller.model.CityID)) {
            onRequiredCityOpened();
        } else {
            if (isSuccesfullyStarted) {
                isSuccesfullyStarted = false;
                controller.Restart();
            }
        }
    }
}
