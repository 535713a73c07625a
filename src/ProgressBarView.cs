/*
 * Passes a fill rate to an Image's fillAmount, which Unity clamps to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarView : MonoBehaviour
{

    [SerializeField]
    private Image Fill;

    public void UpdateFill(float fillRate)
    {
        Fill.fillAmount = fillRate;
    }
}
