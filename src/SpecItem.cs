/*
 * A specialization upgrade sold for hard currency. Its price grows 2.5 times per step from the
 * specialization's base market price. Buying it notifies the market screen and publishes an
 * upgrade event with the city, the item name and the step.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecItem : UpgradableItem
{
    public Currency Specialization;

    const float multiplier = 2.5f;

    const float bonusTypeA = 0.25f;
    const float bonusTypeB = 0.5f;

    public SpecItem(Currency specialization, int step)
    {
        Currency = Currency.Hard;
        Step = step;
        // Uses the constructor argument, because the Specialization field is assigned only after
        // this line.
        Price =  GetPrice(specialization, Step);
        
        Specialization = specialization;

        BonusType = "Specializations.BonusType.Profit";
    }
    
    public override string Name
    {
        get
        {
            return global::Specialization.SpecByCurrency[Specialization].LocalizedName;
        }

        set
        {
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
        MarketScreenController.Instance.BuyItem(this);
        EventAggregator.SpecializationUpgraded.Publish(World.CurrentCity.Name, global::Specialization.SpecByCurrency[Specialization].ItemName, Step);
    }

    public override float GetBonusMultiplier()
    {
        // Odd steps give 0.5 and even steps 0.25, so steps 1, 2 and 3 give 0.5, 0.25 and 0.5.
        return (Step % 2 != 0) ? bonusTypeB : bonusTypeA;
    }

    public static int GetPrice(Currency spec, int step)
    {
        var exponent = step - 1;
        // Step 1 costs the base price; step 3 with a base of 100 costs 100 × 2.5² = 625, truncated
        // to int.
        return (int)(global::Specialization.SpecByCurrency[spec].BaseMarketPrice * System.Math.Pow(multiplier, exponent));
    }
}
