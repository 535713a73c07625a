/// <summary>
/// IAdProvider that never reports an ad as ready and whose Show does nothing, so neither callback
/// is ever invoked.
/// </summary>
public class UnityAdsProvider : IAdProvider
{
    public bool IsAdsReady
    {
        get { return false; }
    }

    public void Show(AdPlacement placement, System.Action onFinish, System.Action onFailed)
    {
    }
}
