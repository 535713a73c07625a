/*
 * Owns the in-game HUD. Initialize shows the view and binds a cash list to the current city bank's
 * wallets, and GetCashGO looks up the on-screen object for a currency from that list. The cash
 * list is unsubscribed when a level is cleared.
 */
using Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngameController : MonoBehaviour
{
    public static IngameController Instance;

    [SerializeField]
    private List<ObjectItemController> objectItems;

    [SerializeField]
    private ObjectItemController houseBlock;

    [SerializeField]
    private IngameView ingameView;

    CashListController cashListController;

    Bank bank;

    void Awake()
    {
        Instance = this;

        // This handler stays subscribed for the object's lifetime and is removed in OnDestroy.
        EventAggregator.LevelCleared.Subscribe(unsubscribeControllers);
    }

    public void Initialize()
    {
        bank = World.CurrentCity.Bank;

        Display(true);       
        CashListView view = ingameView.GetComponent<CashListView>();
        cashListController = new CashListController(bank.Wallets, view);
        cashListController.subscribeControllers();
    }

    public GameObject GetCashGO(Currency cur)
    {
        return cashListController.GetCashControllerBy(cur).GetCashViewGO();
    }



    private void unsubscribeControllers()
    {
        cashListController.unsubscribeControllers();
    }

    public void OnDestroy()
    {
        EventAggregator.LevelCleared.Unsubscribe(unsubscribeControllers);
    }



    public void Display(bool value)
    {
        ingameView.Display(value);
    }

    /// <summary>
    /// Applies the value to each entry in objectItems; the houseBlock field is not used here.
    /// </summary>
    public void SetHouseBlockItemState(bool value)
    {
        foreach (ObjectItemController item in objectItems)
        {
            item.SetItemState(value);
        }
    }
}
