/*
 * Base for market items bought in steps, each supplying its own bonus multiplier.
 */
using System;

[Serializable]
public abstract class UpgradableItem : Item
{
    public const int StartIndex = 1;
    
    public int Step;

    public string BonusType;

    public abstract float GetBonusMultiplier();
}
