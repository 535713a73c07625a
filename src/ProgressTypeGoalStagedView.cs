/*
 * Adds a "current/max" label to the progress bar view. Initialize shows "0/max", and each update
 * writes both numbers through BigNumber.Get.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressTypeGoalStagedView : ProgressTypeGoalView
{
	public Text ProgressTextField;

	public override void Initialize(string textContent, long maxProgressStage)
    {
        base.Initialize(textContent, maxProgressStage);
        // Here the maximum is printed unformatted, while UpdateProgress formats both numbers.
        ProgressTextField.text = "0/" + maxProgressStageCached;
    }

    public override void UpdateProgress(long currentProgress)
    {
        base.UpdateProgress(currentProgress);
        ProgressTextField.text = BigNumber.Get( currentProgress) + "/" +
             BigNumber.Get( maxProgressStageCached);
    }

  
}
