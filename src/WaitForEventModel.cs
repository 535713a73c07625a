/*
 * Step data naming the event to wait for and the delay after it.
 */
using UnityEngine;

public class WaitForEventModel : StepModel
{
    public string EventName;
    public float PostEventDelayTime;
}
