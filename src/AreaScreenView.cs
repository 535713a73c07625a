/*
 * Shows an area's title and formatted price, and forwards clicks on its buy and rewarded buttons
 * to callbacks supplied by the controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AreaScreenView : PopupView {

    [SerializeField]
    Text TitleField;
    [SerializeField]
    Text PriceField;
    [SerializeField]
    Button buyButton;
    [SerializeField]
    Button RewardedButton;

    public void Initialize (string titleText, int price) {
        TitleField.text = titleText;
        PriceField.text = BigNumber.Get (price);
    }
    System.Action action;
    /// <summary>
    /// Listeners are added without removing old ones, so each call stacks another handler on both
    /// buttons.
    /// </summary>
    public void AddCallbacks (System.Action onBuyButtonClick, System.Action onRewardedButtonClick) {
        buyButton.onClick.AddListener (() => { onBuyButtonClick (); });
        RewardedButton.onClick.AddListener (() => { onRewardedButtonClick (); });

    }
}
