/*
 * Drives the popup for buying an area. Invoke takes an area model and a purchase callback from
 * InitialParameters and fills the view with a localized title and price. Start wires the buy
 * button to spend the price in soft currency, running the callback when Change reports success and
 * otherwise opening a not-enough-money popup. That popup's button and the view's second button
 * both call a static ShowMsg method on an Android Java class, and ExeBuy runs the purchase
 * callback directly.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class AreaScreenController : WindowController {
    AreaModel model;
    Action onBuy;
    public override void Invoke () {
        base.Invoke ();
        model = InitialParameters[0] as AreaModel;
        onBuy = InitialParameters[1] as Action;
        (View as AreaScreenView).Initialize (getAreaTitle (model), model.Price);
    }

    void Start () {
        (View as AreaScreenView).AddCallbacks (() => {
            if (Singleton.Singleton<EconomyController>.Instance.Change (-model.Price, Currency.Soft, true)) {
                onBuy ();
            } else {
                var popupModel = new SharedPopupModel ();
                popupModel.Button = new ButtonModel { Callback = showAd, IsDefault = false, Text = "Common.Watch" };
                popupModel.TitleText = "NotEnoughMoneyScreen.Title";
                popupModel.UpperContentText = "NotEnoughMoneyScreen.Text";

                UiController.ShowWindow (WindowName.NotEnoughMoney, popupModel);
            }
        }, showAd);
    }

    string getAreaTitle (AreaModel model) {
        var stringBuilder = new StringBuilder ();
        // The key joins the city ID and area Id with no separator between them.
        stringBuilder.Append ("Area.").Append (model.City.ID).Append (model.Id);

        return Localization.GetString (stringBuilder.ToString ());
    }

    void showAd () {
        AndroidJavaClass cls = new AndroidJavaClass ("com.zalnerio.pro.MainActivity");
        cls.CallStatic ("ShowMsg", "buy");
    }
    void unlockArea () {
    }
    public void ExeBuy(string str){
    onBuy();
    }
}
