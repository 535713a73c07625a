/*
 * A market item that buys a building of one specialization for soft currency. Its name and icons
 * are read from that specialization's shared settings. SetPrice takes the price from a Building's
 * price formula, applied to the specialization's base price.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingItem : Item
{
    public Currency Specialization;

    public BuildingItem(Currency specialization)
    {
        Currency = Currency.Soft;
        Specialization = specialization;
    }

    public override string Name
    {
        get
        {
            // global:: is required because the Specialization field hides the Specialization type
            // inside this class.
            return global::Specialization.SpecByCurrency[Specialization].LocalizedName;
        }

        set
        {
            // The setter stores into the base property, but the getter above ignores it.
            base.Name = value;
        }
    }


    public override Sprite IconSprite
    {
        get
        {
            return global::Specialization.SpecByCurrency[Specialization].MarketItemSprite;
        }
        set
        {
            base.IconSprite = value;
        }
    }

    public override Sprite HeaderSprite
    {
        get
        {
            return global::Specialization.SpecByCurrency[Specialization].MarketItemHeaderSprite;
        }
    }

    protected override void buy()
    {
        base.buy();
        BuildingScreenController.Instance.OnItemBuy(Specialization);
    }

    public void SetPrice(Building building)
    {
        Price = building.GetPrice(global::Specialization.SpecByCurrency[Specialization].BaseSettingPrice);
    }
}
