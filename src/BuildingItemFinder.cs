/*
 * Finds the tutorial target as the building screen item that matches the Spec currency.
 */
using UnityEngine;

public class BuildingItemFinder : TargetFinder
{
    public Currency Spec;

    public override GameObject Find()
    {
        return BuildingScreenController.Instance.GetItemGO(Spec);
    }
}
