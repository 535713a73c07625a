/*
 * Ends the tap step when the CityUnlocked event fires. The handler is removed after that event or
 * when the component is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TapOnBuyCityButtonAggregator : TapOnTargetAggregatorBase
{
    protected override void onStart()
    {
        EventAggregator.CityUnlocked.Subscribe(onCityUnlocked);
    }

    private void onCityUnlocked(object[] obj)
    {
        var hours = (int) obj[1];
        endStep();
        EventAggregator.CityUnlocked.UnsubscribeDelayed(onCityUnlocked);
    }

    private void OnDestroy()
    {
        EventAggregator.CityUnlocked.Unsubscribe(onCityUnlocked);
    }
}
