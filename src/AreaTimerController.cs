/*
 * Counts down in sub-steps and drives the progress bar between them.
 */
using UnityEngine;

public class AreaTimerController : TimerController
{

    [SerializeField]
    private ProgressBarView progressBarView;

    protected override void internalUpdate()
    {
        if (subCurrentTime < subRealeseTime)
        {
            subCurrentTime += Time.deltaTime;
            // With releaseTime 10, currentTime 6 and subCurrentTime 0.5, the fill is 1 - 5.5/10 =
            // 0.45, so it rises smoothly between steps.
            progressBarView.UpdateFill(1 - ((currentTime - subCurrentTime) / releaseTime));
        }
        else
        {
            subCurrentTime = 0;
            currentTime -= subRealeseTime;
            if (onTick != null)
                onTick(currentTime);
            if (currentTime <= 0)
            {
                // The timer resets to full length before onRelease, so it runs again.
                currentTime = releaseTime;
                onRelease();
            }
        }
    }
}
