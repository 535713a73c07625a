/*
 * Base market item. RequestPurchase asks the economy controller to take Price in Currency, and
 * only if that succeeds it calls buy, which publishes ItemBought; subclasses extend buy.
 */
using Singleton;
using System;
using UnityEngine;

[Serializable]
public class Item
{
    public virtual string Name { get; set; }

    public long Price;

    public Currency Currency;

    public virtual Sprite IconSprite { get; set; }

    public virtual Sprite HeaderSprite { get; set; }

    public virtual bool RequestPurchase()
    {
        Debug.Log("Request a purchase");

        if (Singleton<EconomyController>.Instance.Change(-Price, Currency, true))
        {
            buy();
            return true;
        }
        
        return false;
    }

    protected virtual void buy()
    {       
        EventAggregator.ItemBought.Publish(this);
    }
}
