using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System;
using UnityEngine;

/// <summary>
/// Holds the callbacks of one Show call. Every finish or failure path calls clearState afterwards,
/// so each callback fires at most once per Show.
/// </summary>
public class AppodealProvider : IAdProvider, IRewardedVideoAdListener
{
    private Action onFinish;
    private Action onFailed;
    private AdPlacement currentPlacement;

    /// <summary>
    /// Конструктор библиотекиappodeal
    /// каждый колбэк инициализированный здесь, знает, какой колбэк ему вызывать
    /// но колбэк подтверждает выполнение самого себя
    /// когда колбэк вида onFailed вызывается, мы не можем быть увереным, что он подтверждает проваленный просмотр рекламы
    /// все ивенты, соственно, показы, проваленные просмотры и удачные просмотры, лолжны жить в независимой сущности
    /// </summary>
    public AppodealProvider()
    {
        Debug.Log("SetupCallbacks");
        // Registers this instance as the rewarded video listener; AdsService's static constructor
        // creates it once.
        Appodeal.setRewardedVideoCallbacks(this);
    }

    public bool IsAdsReady
    {
        get { return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO); }
    }

    public void Show(AdPlacement placement, Action onFinish, Action onFailed)
    {
        Debug.Log("AppodealShow");
        this.onFinish = onFinish;
        this.onFailed = onFailed;
        // currentPlacement is not reset by clearState, so later events still report the last
        // placement.
        currentPlacement = placement;

        Appodeal.show(Appodeal.REWARDED_VIDEO, placement.ToString());
    }

    /// <summary>
    /// Закрытие видео
    /// </summary>
    public void onRewardedVideoClosed(bool finished)
    {
        // Closing only drops the callbacks; the finished flag is not read.
        clearState();
    }

    /// <summary>
    /// Показ видео провален
    /// </summary>
    public void onRewardedVideoFailedToLoad()
    {
        Debug.Log("onRewardedVideoFailedToLoad");
        // Both failure events are published before the caller's onFailed runs.
        EventAggregator.VideoFailed.Publish(currentPlacement);
        EventAggregator.RequestFailedDueAdProviderTroubles.Publish();

        if (onFailed != null)
        {
            onFailed();
        }
        clearState();
    }


    /// <summary>
    /// Удачный просмотр видео
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        Debug.Log("onRewardedVideoFinished");
        // onFinish runs before VideoWatched is published.
        if (onFinish != null)
        {
            onFinish();
        }

        EventAggregator.VideoWatched.Publish(currentPlacement);
        clearState();
    }

    /// <summary>
    /// Видео загружено
    /// </summary>
    public void onRewardedVideoLoaded()
    {
        Debug.Log("onRewardedVideoLoaded");
    }

    /// <summary>
    /// Проигрывание видео началось
    /// </summary>
    public void onRewardedVideoShown()
    {
        Debug.Log("onRewardedVideoShown");
        EventAggregator.VideoStarted.Publish(currentPlacement);
    }

    private void clearState()
    {
        onFinish = null;
        onFailed = null;
    }
}
