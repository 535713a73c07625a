/*
 * Ends the tap step when the item shown by this object's ItemView is bought. Purchases of other
 * items are ignored, and the subscription is dropped on a match or on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ItemView))]
public class TapOnItemAggregator : TapOnTargetAggregatorBase
{
    private Item item;

    public override void Initialize(GameObject arrowGO = null, bool isFailTarget = false)
    {
        // The item must be read before base.Initialize, which calls onStart and so starts
        // listening for purchases.
        item = GetComponent<ItemView>().item;
        base.Initialize(arrowGO, isFailTarget);
    }

    protected override void onStart()
    {
        EventAggregator.ItemBought.Subscribe(onItemBought);
    }

    private void onItemBought(object[] parameters)
    {
        var itemReceived = parameters[0] as Item;
        
        if(itemReceived == item)
        {
            endStep();
            EventAggregator.ItemBought.UnsubscribeDelayed(onItemBought);
        }
    }

    private void OnDestroy()
    {
        EventAggregator.ItemBought.Unsubscribe(onItemBought);
    }
}
