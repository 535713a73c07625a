using System;
using UnityEngine;

public class MarketItemFinder : TargetFinder
{
    [SerializeField] private Currency ItemSpecialization;

    public override GameObject Find()
    {
        // Returns the first market item whose specialization matches, and throws if none does. The
        // templates and items that are not spec items are passed over.
        var contentGO = FindObjectOfType<MarketScreenView>().ContentGO;
        var childrenTransform = new Transform[contentGO.transform.childCount];
        foreach (Transform child in contentGO.transform)
        {
            SpecItem item = child.GetComponent<ItemView>().item as SpecItem;
            if (item != null && item.Specialization == ItemSpecialization)
            {
                return child.gameObject;
            }
        }
        throw new Exception("No sutable Item found for "+ ItemSpecialization + " Specializaton");

    }
}
