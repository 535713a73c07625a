/*
 * Stretches a progress bar rect across a background by moving its right edge.
 */
using UnityEngine;

public class ProgressBarLayeredView : MonoBehaviour
{
    public float DebugFillRate;

    public RectTransform ProgressBarTransform;
    public RectTransform BackGroundTransform;

    public int BorderSize;

    float currentFillAmount;

    public void UpdateFillRate(float fillRate)
    {
        if(fillRate > 1.0f)
        {
            fillRate = 1.0f;
        }
        // The right offset is minus the unfilled width, less the border; e.g. width 200, rate 0.25
        // and border 4 give offsetMax.x = -(200 - 50 - 4) = -146.
        ProgressBarTransform.offsetMax = new Vector2(-(BackGroundTransform.rect.width - (BackGroundTransform.rect.width * fillRate) - BorderSize), 0);
    }

    [ContextMenu("SetDebugFillRate")]
    void SetFillAmount()
    {
        ProgressBarTransform.offsetMax = new Vector2(-(BackGroundTransform.rect.width - (BackGroundTransform.rect.width * DebugFillRate) - BorderSize), 0);
    }
}
