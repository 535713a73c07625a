/*
 * Drives a goal's fill bar and localized label. Initialize stores the text key and the maximum,
 * shows the localized text and empties the bar. Each UpdateProgress turns progress into a fraction
 * of the maximum and either sets the bar or animates it toward that fraction. Between Start and
 * OnDestroy, the label is localized again whenever the language-changed event fires.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProgressTypeGoalView : MonoBehaviour
    , IUpgradable
{
    public Image ProgressBarIMG;
    public Text Text;
    string cachedString;
	/// <summary>
	/// Protected so the staged subclass can print the same maximum in its label.
	/// </summary>
	protected long maxProgressStageCached;


    public virtual void Initialize(string textContent, long maxProgressStage)
    {
        cachedString = textContent;
        maxProgressStageCached = maxProgressStage;
        displayTextField();
        ProgressBarIMG.fillAmount = 0;
    }

    void displayTextField()
    {
        Text.text = Localization.GetString(cachedString);
    }

    /// <summary>
    /// This is the last requested fraction, not the bar's actual fill, so it advances even when no
    /// animation ran.
    /// </summary>
    float previousFillAmount;
    public virtual void UpdateProgress(long currentProgress)
    {
        // A decrease snaps the bar; an increase animates. Either way a fill still running stops
        // first. maxProgressStageCached of 0 yields infinity or NaN.
        StopCoroutine("IncreaseProgress");
        if (previousFillAmount > (float)currentProgress / maxProgressStageCached)
        {
            Debug.Log("previousFillAmount > (float) currentProgress / maxProgressStageCached");
            ProgressBarIMG.fillAmount = (float)currentProgress / maxProgressStageCached;
        }
        else
        {
            Debug.Log("else");
            // Coroutines cannot start on an inactive object, so an increase while hidden leaves
            // the bar where it was.
            if (transform.gameObject.activeInHierarchy)
                StartCoroutine("IncreaseProgress", currentProgress);
        }
        previousFillAmount = (float)currentProgress / maxProgressStageCached;
    }

    /// <summary>
    /// Adds 0.005 per frame until the target fraction is reached or passed. For example, going from
    /// 0 to 0.5 takes 100 frames, and the last step can overshoot by up to 0.005.
    /// </summary>
    IEnumerator IncreaseProgress(long currentProgress)
    {
        var currentFillAmount = ProgressBarIMG.fillAmount;
        var gateFillAmount = (float)currentProgress / maxProgressStageCached;
        while (currentFillAmount < gateFillAmount)
        {
            ProgressBarIMG.fillAmount += 0.005f;
            currentFillAmount = ProgressBarIMG.fillAmount;
            yield return null;
        }

    }

    /// <summary>
    /// Keeps the label in step with the current language.
    /// </summary>
    void Start()
    {
        EventAggregator.LanguageChanged.Subscribe(displayTextField);
    }

    void OnDestroy()
    {
        EventAggregator.LanguageChanged.Unsubscribe(displayTextField);
    }
}
