/*
 * Shows this timer and hides the automation button while automated, and the reverse otherwise.
 */
using UnityEngine;

public class AutomationTimerView : TimerView
{
    [SerializeField]
    private GameObject automationButtonGO;

    public void SetState(bool value)
    {
        automationButtonGO.SetActive(!value);

        gameObject.SetActive(value);
    }
}
