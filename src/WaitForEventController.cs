/*
 * Ends a tutorial step a set delay after a named event fires. StartStep looks the event up by name
 * and subscribes to it, and EndStep removes that subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitForEventController : StepController
{
    private WaitForEventModel waitForEventModel;

    private Events.Event _event;
    
    public override void StartStep(StepModel stepModel)
    {
        waitForEventModel = stepModel as WaitForEventModel;
        model = stepModel;
        base.StartStep(stepModel);
        _event = EventAggregator.GetEvent(waitForEventModel.EventName);
        _event.Subscribe(onEvent);
    }

    public override void EndStep()
    {
        _event.UnsubscribeDelayed(onEvent);
        base.EndStep();
    }

    private void onEvent()
    {
        // A repeated event restarts the delay, so the step ends once.
        StopAllCoroutines();
        StartCoroutine(endStepCoroutine());
    }

    private IEnumerator endStepCoroutine()
    {
        // PostEventDelayTime is in scaled game seconds, because WaitForSeconds follows
        // Time.timeScale.
        yield return new WaitForSeconds(waitForEventModel.PostEventDelayTime);
        EndStep();
    }
}
