/*
 * Shows and hides the long-tap progress bar when the pressing flag changes. The view is found once
 * in Start and starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LongTapController : MonoBehaviour
{
    private LongTapView view;

    private bool isLongTapPressing;
    private bool isLongTapPressingInPreviousFrame;

    public bool IsLongTapPressing
    {
        get { return isLongTapPressing; }
        set
        {
            // The setter acts only on a change. Turning on shows the bar at the current grid
            // object's position unless editing is disabled; turning off hides it.
            isLongTapPressingInPreviousFrame = isLongTapPressing;
            isLongTapPressing = value;
            if (isLongTapPressing != isLongTapPressingInPreviousFrame)
            {
                if (value == true)
                {
                    if (BuildController.EditingEnabled == false)
                        return;

                    view.ShowProgressBar(BuildController.Instance.CurrentGridObject.Pos);
                }
                else
                    view.HideProgressBar();
            }
        }
    }

    // Use this for initialization
    void Start () {
        view = FindObjectOfType<LongTapView>();
        view.gameObject.SetActive(false);
    }
}
