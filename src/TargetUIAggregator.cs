/*
 * Ends the tap step on a pointer click, or fails it for a fail target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TargetUIAggregator : TapOnTargetAggregatorBase, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        endStep();
    }
}
