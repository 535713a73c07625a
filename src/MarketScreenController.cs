/*
 * Runs the market window. Initialize binds the current city and fills the view. Invoke shows the
 * hard-currency wallet and announces the opening so that entries refresh their availability.
 * BuyItem swaps a bought item for its next step.
 */
using System;
using UnityEngine;

public class MarketScreenController : WindowController
{
    public static MarketScreenController Instance;
    private City currentCity;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Initialize must have run first, because this reads currentCity.
    /// </summary>
    public override void Invoke()
    {
        base.Invoke();
        (View as MarketScreenView).UpdateWalletView(currentCity.Bank.HardAmount);
        // While the window is open, each purchase refreshes the wallet display; Close drops the
        // subscription.
        EventAggregator.ItemBought.Subscribe(OnItemBought);
        EventAggregator.MarketScreenOpened.Publish();
    }

    public override void Close()
    {
        EventAggregator.ItemBought.Unsubscribe(OnItemBought);
        base.Close();
    }

    public void Initialize()
    {
        currentCity = World.CurrentCity;
        (View as MarketScreenView).Initialize(currentCity.Market.SpecItems, currentCity.Market.BuildingItems);
    }

    public void BuyItem(SpecItem item)
    {
        currentCity.Market.SpecItems.Remove(item);
        // The bought item is replaced by the same specialization one step higher, and its entry is
        // spawned into the bought entry's slot.
        var nextItem = new SpecItem(item.Specialization, item.Step + 1);
        currentCity.Market.SpecItems.Add(nextItem);
        (View as MarketScreenView).SpawnItem(nextItem);

        // Step 1 unlocks the currency and offers its building. Any later step raises that wallet's
        // revenue multiplier by the item's bonus.
        if (item.Step == 1)
        {
            EconomyController.Instance.SetCurrencyLockState(item.Specialization, true);

            var buildingItem = new BuildingItem(item.Specialization);
            World.CurrentCity.Market.BuildingItems.Add(buildingItem);
        }
        else
        {
            EconomyController.Instance.IncreaseRevenue(ref currentCity.Bank.GetWallet(item.Specialization).SpecRevenueMultiplier,
                item.GetBonusMultiplier());
        }
    }

    public void Clear()
    {
        (View as MarketScreenView).Clear();
    }

    void OnItemBought(object[] parameters)
    {
        (View as MarketScreenView).UpdateWalletView(currentCity.Bank.HardAmount);
    }
}
