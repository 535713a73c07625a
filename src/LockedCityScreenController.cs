/*
 * Runs the purchase window for a locked city. Invoke takes the City from the first parameter and
 * subscribes to cash-reached events. Each event increments ReachedCashes, and the buy button turns
 * active once the count equals the number of unlock costs. BuyCity deducts each cost from the
 * global balance, closes the window and unlocks the city on the map.
 */
using Singleton;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LockedCityScreenController : WindowController
{
    CashListController cashListController;

    City pickedCity;

    int ReachedCashes;

    public override void Invoke()
    {
        base.Invoke();
        EventAggregator.AccesableCashAmountReached.Subscribe(onCashReached);

        pickedCity = InitialParameters[0] as City;

        Initialize(pickedCity);
    }

    public override void Close()
    {
        // Resetting the count on Close makes the next opening start from zero reached costs.
        ReachedCashes = 0;
        EventAggregator.AccesableCashAmountReached.Unsubscribe(onCashReached);
        cashListController.unsubscribeControllers();

        base.Close();
    }

    void Initialize(City pickedCity)
    {            
        (View as LockedCityView).Initialize(("City." + pickedCity.Name));
        CashListView view = View.GetComponent<CashListView>();
        cashListController = new CashListController(pickedCity.UnlockCashes, view);
        SetState();
    }

    void onCashReached()
    {
        ReachedCashes++;

        Debug.Log("ReachedCashes is "+ReachedCashes);
        SetState();
    }

    void SetState()
    {
        (View as LockedCityView).SetState(ReachedCashes == pickedCity.UnlockCashes.Length);
    }

    public void BuyCity()
    {        
        for (int j = 0; j < pickedCity.UnlockCashes.Length; j++)
        {
            var cash = pickedCity.UnlockCashes[j];
            Singleton<EconomyController>.Instance.ChangeGlobal(-(int)cash.Amount, cash.Currency, true);
        }
        UiController.Instance.CloseCurrentWindow();        
        GlobalMapController.Instance.UnlockCity(pickedCity.ID);
    }
}
