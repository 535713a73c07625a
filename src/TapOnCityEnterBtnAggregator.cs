/*
 * Ends the tap step when InitStateEnded fires. The subscription is dropped after that event or
 * when the component is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TapOnCityEnterBtnAggregator : TapOnTargetAggregatorBase
{
    protected override void onStart()
    {
        EventAggregator.InitStateEnded.Subscribe(onInitStateEnded);
    }

    private void onInitStateEnded()
    {
        endStep();
        EventAggregator.InitStateEnded.UnsubscribeDelayed(onInitStateEnded);
    }

    private void OnDestroy()
    {
        EventAggregator.InitStateEnded.Unsubscribe(onInitStateEnded);
    }
}
