/*
 * Ad source: a readiness flag, and Show reporting finish or failure by callback.
 */
using System;

public interface IAdProvider
{
    bool IsAdsReady { get; }
    void Show(AdPlacement placement, Action onFinish, Action onFailed);
}
