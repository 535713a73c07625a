using System;
using UnityEngine;

public static class AdsService
{
    private static TimerController timer;

    private static IAdProvider provider;

    /// <summary>
    /// Editor runs get a DebugProvider object driven by keyboard keys, device builds use Appodeal.
    /// </summary>
    static AdsService()
    {
        if (Application.isEditor) {
            provider = new GameObject("DebugProvider", typeof (DebugProvider)).GetComponent<DebugProvider>();
        }
        else
        {
            provider = new AppodealProvider();
        }
    }
    
    /// <summary>
    /// Enters externalActivity, then polls provider readiness every timer tick until
    /// MaxVideoWaitTime runs out. On success the combined callback runs revertState, then onFinish,
    /// then disposes the timer; on failure it runs revertState and disposes the timer.
    /// </summary>
    public static void ShowRewardedVideo(AdPlacement placement, Action onFinish)
    {
        //Ставим статус приложения в состояние, когда игрок находится вне приложения (отключается паузер и прочее)
        StateController.CurrentState = State.externalActivity;

        //Метод, который должен вызваться при провале во время просмотра рекламы
        Action revertState = () =>
        {
            EventAggregator.ProcessingEnded.Publish();
            StateController.SetPrevState();
            Debug.Log("Setting Prev State");
        };

        //Показыаем на экран анимациб загрузки
        EventAggregator.ProcessingStarted.Publish();

        //Получаем и включаем таймер, котрый будет считать дефолтное время ожидания рекламы (дефолтное в файле настроек)
        timer = TimerService.New;
        // If the wait expires before an ad is ready, onAwaitingExpired restores the previous state
        // and reports the reason.
        timer.Initialize(Settings.Instance.MaxVideoWaitTime, onAwaitingExpired);
        ////тикаем таймер
        timer.SetOnTick(
            (a) =>
       {
            //если провайдер отобразил нам готовую рекламу, то
            if (provider.IsAdsReady) 
            {
                //останавливаем таймер
                timer.UnsetOnTick();
                //запускаем наш провайдер, с кастомизированными метода, чтобы вывести эвенты во все необходимые свойствавам
                provider.Show(placement, revertState + onFinish + timer.Dispose, revertState + timer.Dispose);
            }
        });

    }

    private static bool IsOnline {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    /// <summary>
    /// Метод, вызываемый, если провайдер не успел загрузить рекламу
    /// Сбрасывает состояние
    /// Выбирает, какой эвент запустить (отвалилась ли сеть, или проблемы у провайдера)
    /// </summary>
    private static void onAwaitingExpired()
    {
        Debug.Log("onAwaitingExpired");
        EventAggregator.ProcessingEnded.Publish();
        StateController.SetPrevState();

        // With no network the failure is put down to the connection, otherwise to the ad provider.
        if (!IsOnline)
        {
            EventAggregator.RequestFailedDueConnectionTrouble.Publish();
        }
        else
        {
            EventAggregator.RequestFailedDueAdProviderTroubles.Publish();
        }
    }
}
