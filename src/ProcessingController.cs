/*
 * Reacts to processing and request-failure events. Start and end toggle a processing overlay and
 * UI focus. Ad-provider and connection failures each open the shared error popup with a single
 * acknowledge button. Subscriptions are made in Start and undone in OnDestroy.
 */
using System;
using UnityEngine;

public class ProcessingController : MonoBehaviour
{
    [SerializeField]
    private ProcessingView view;

    private void Start()
    {
        EventAggregator.ProcessingStarted.Subscribe(onStarted);
        EventAggregator.ProcessingEnded.Subscribe(onEnded);

        EventAggregator.RequestFailedDueAdProviderTroubles.Subscribe(onRequestFailedDueAdProviderTroubles);
        EventAggregator.RequestFailedDueConnectionTrouble.Subscribe(onRequestFailedDueConnectionTrouble);
    }

    private void OnDestroy()
    {
        EventAggregator.ProcessingStarted.Unsubscribe(onStarted);
        EventAggregator.ProcessingEnded.Unsubscribe(onEnded);

        EventAggregator.RequestFailedDueAdProviderTroubles.Unsubscribe(onRequestFailedDueAdProviderTroubles);
        EventAggregator.RequestFailedDueConnectionTrouble.Unsubscribe(onRequestFailedDueConnectionTrouble);
    }

    private void onStarted()
    {
        displayProcessing(true);
    }

    private void onEnded()
    {
        displayProcessing(false);
    }

    private void displayProcessing(bool value)
    {
        Debug.Log("Display Processing");
        view.Display(value);
        // Focus goes the opposite way to the overlay: showing it passes false, and hiding it
        // passes true.
        UiController.Instance.OnProcessingFocus(!value);
    }

    private void onRequestFailedDueAdProviderTroubles()
    {
        // Both failure handlers build the same popup shape, with a default button that closes the
        // windows. Only the title and text localization keys differ.
        var model = new SharedPopupModel
        {
            Button = new ButtonModel
            {
                Callback = UiController.Instance.CloseWindows,
                IsDefault = true,
                Text = "Common.GotIt"
            },
            TitleText = "AdsFailed.Title",
            UpperContentText = "AdsFailed.Text"
        };
        UiController.ShowWindow(WindowName.SomethingWentWrong, model);
    }

    private void onRequestFailedDueConnectionTrouble()
    {
        var model = new SharedPopupModel
        {
            Button = new ButtonModel
            {
                Callback = UiController.Instance.CloseWindows,
                IsDefault = true,
                Text = "Common.GotIt"
            },
            TitleText = "NoInternetConnection.Title",
            UpperContentText = "NoInternetConnection.Text"
        };
        UiController.ShowWindow(WindowName.SomethingWentWrong, model);
    }
}
