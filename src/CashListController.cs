/*
 * Builds a view and a controller for each ICash in a CashListView and indexes the controllers by
 * currency. The constructor clears earlier views, asks the list view for one view per cash, picks
 * the controller type and stores the controller. subscribeControllers and unsubscribeControllers
 * then hook or unhook every stored controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable()]
public class CashListController {
    private CashListView cashListView;

    Dictionary<Currency, CashController> controllersDict;

    public CashListController(ICash[] cashes, CashListView cashListView)
    {
        this.cashListView = cashListView;


        if (cashListView.IsInitialized)
        {
            cashListView.ClearList();
        }

        controllersDict = new Dictionary<Currency, CashController>();
        for (int i = 0; i < cashes.Length; i++)
        {
            CashView view = cashListView.Add(cashes[i]);
            CashController controller = getCashController(cashes[i], view);
            // A repeated currency makes Add throw ArgumentException after its view has already
            // been added.
            controllersDict.Add(cashes[i].Currency, controller);
        }

    }

    /// <summary>
    /// Throws KeyNotFoundException for a currency that was not passed to the constructor.
    /// </summary>
    public CashController GetCashControllerBy(Currency currency)
    {
        return controllersDict[currency];
    }

    /// <summary>
    /// Clears only the views; controllers stay subscribed until unsubscribeControllers runs.
    /// </summary>
    public void Dispose()
    {
        cashListView.Dispose();


    }

    CashController getCashController(ICash cash, CashView cashView)
    {
        // The progress-bar check comes first, so such a view gets a progress controller even when
        // the cash is a Wallet.
        if (cashView.GetComponent<ProgressBarLayeredView>() != null)
        {
            return new CashProgressController(cash, cashView);
        }

        if (cash is Wallet)
        {
            return new WalletController(cash, cashView);
        }

        return new CashController(cash, cashView);
    }

    /// <summary>
    /// Progress controllers already subscribe in their own constructor, so for them this reaches
    /// the already-subscribed guard, which logs and skips.
    /// </summary>
    public void subscribeControllers()
    {
        foreach (Currency currItem in controllersDict.Keys)
        {
            controllersDict[currItem].Subscribe();
        }
    }

    public void unsubscribeControllers()
    {
        foreach (Currency currItem in controllersDict.Keys)
        {
            controllersDict[currItem].Unsubscribe();
        }
    }

}
