using System;
using UnityEngine;

public class DebugProvider : MonoBehaviour, IAdProvider
{
    private Action onFinish;
    private Action onFailed;
    private bool isAdsReady;

	/// <summary>
	/// Key 3 marks an ad ready, key 1 finishes the shown ad, key 2 fails it; with no ad shown, keys 1 and 2 do nothing.
	/// </summary>
	private void Update ()
	{
	    if (Input.GetKeyDown("1") && onFinish != null)
	    {
	        onFinish();
	        ClearState();
	    }

	    if (Input.GetKeyDown("2") && onFailed != null)
	    {
	        EventAggregator.RequestFailedDueAdProviderTroubles.Publish();
	        onFailed();
	        ClearState();
	    }

        if (Input.GetKeyDown("3"))
        {
            isAdsReady = true;
        }
    }

    public bool IsAdsReady
    {
        get { return isAdsReady; }
    }

    public void Show(AdPlacement placement, Action onFinish, Action onFailed)
    {
        this.onFinish = onFinish;
        this.onFailed = onFailed;
    }

    private void ClearState()
    {
        // Readiness is reset as well, so key 3 must be pressed again before the next ad.
        isAdsReady = false;
        onFailed = null;
        onFinish = null;
    }
}
