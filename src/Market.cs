/*
 * Holds a city's shop item lists. FillSpecItems rebuilds SpecItems with one item of count 1 for
 * each wallet that is still locked and not Hard.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Market
{
    public const int DefaultItemsCount = 1;

    public List<SpecItem> SpecItems;
    public List<BuildingItem> BuildingItems;
    public List<DecoreItem> DecoreItems;

    public List<Item> Items;

    public void FillSpecItems(Wallet[] wallets)
    {
        SpecItems = new List<SpecItem>();
        foreach (Wallet wallet in wallets)
        {
            if (wallet.Currency == Currency.Hard || wallet.IsUnlocked)
            {
                continue;
            }
            SpecItems.Add(new SpecItem(wallet.Currency, 1));
        }
        // BuildingItems is not reset here, so it must already exist, and each call appends another
        // Soft building item.
        BuildingItems.Add(new BuildingItem(Currency.Soft));
    }    
}
