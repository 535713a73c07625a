/*
 * Holds the in-game HUD. When focus returns from an external activity, it hides every collected
 * Text for one frame and refreshes each building dashboard the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class IngameView : MonoBehaviour
{
    [SerializeField]
    private GameObject debugButton;

    [SerializeField]
    private List<Text> texts;

    void Start()
    {
        // The list is rebuilt at Start from this view's children and the goal view's, inactive
        // ones included, and replaces whatever was serialized.
        texts = new List<Text>(GetComponentsInChildren<Text>(true));
        texts.AddRange(new List<Text>(GoalView.Instance.GetComponentsInChildren<Text>(true)));

        // The debug button is shown only in debug builds.
        debugButton.SetActive(Debug.isDebugBuild);

        EventAggregator.OnFocusFromExternalActivity.Subscribe(onFocusFromExternalActivity);
    }

    void OnDestroy()
    {
        EventAggregator.OnFocusFromExternalActivity.Unsubscribe(onFocusFromExternalActivity);
    }

    public void Display(bool value)
    {
        gameObject.SetActive(value);
    }

    void onFocusFromExternalActivity()
    {
        CoroutineUtils.Start(RefreshTexts());

        foreach (Building b in BuildController.BuildingList)
        {
            b.Dashboard.Refresh();
        }
    }

    void DisplayTexts(bool value)
    {
        foreach (Text t in texts)
        {
            t.gameObject.SetActive(value);
        }
    }

    IEnumerator RefreshTexts()
    {
        DisplayTexts(false);

        yield return new WaitForEndOfFrame();

        DisplayTexts(true);
        
    }
}
