/*
 * Controls the screen for changing a building's specialization. Invoke takes the picked building,
 * prices every market item whose specialization differs from the building's currency, and hands
 * that list to the view. OnItemBuy puts an item for the old currency back into the list, switches
 * the currency, and queues OnSpecializationChanged, which Close runs once before clearing the
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingScreenController : WindowController {
    public static BuildingScreenController Instance;
    public Building pickedBuilding;
    System.Action onClose;

    void Awake () {
        Instance = this;
    }

    public override void Invoke () {
        base.Invoke ();
        pickedBuilding = InitialParameters[0] as Building;
        var specTitle = pickedBuilding.Specialization.LocalizedName;
        var blocksCount = pickedBuilding.Blocks.Count;
        var lvl = pickedBuilding.Lvl;
        List<BuildingItem> items = new List<BuildingItem> ();
        var city = World.CurrentCity;
        foreach (var item in city.Market.BuildingItems) {
            if (item.Specialization != pickedBuilding.Currency) {
                item.SetPrice (pickedBuilding);
                items.Add (item);

            }

        }
        (View as BuildingScreenView).Initialize (specTitle, items, blocksCount, lvl);
    }
    public bool IsEmpty { get { return World.CurrentCity.Market.BuildingItems.Count == 1; } }

    public override void Close () {
        (View as BuildingScreenView).ClearBuildingScreen ();
        if (onClose != null) {
            onClose ();
        }
        // Cleared so that a later close without a purchase does not rerun the change.
        onClose = null;
        base.Close ();
    }
    public void OnItemBuy (Currency specialization) {
        var oldItem = new BuildingItem (pickedBuilding.Currency);
        oldItem.SetPrice (pickedBuilding);
        (View as BuildingScreenView).SpawnItem (oldItem);
        pickedBuilding.Currency = specialization;
        (View as BuildingScreenView).DisplayBuildingTitle(Specialization.SpecByCurrency[specialization].LocalizedName);

        // Only the latest purchase's callback is kept; each call replaces it.
        onClose = () => pickedBuilding.OnSpecializationChanged ();

    }
    public GameObject GetItemGO (Currency spec) {

        return (View as BuildingScreenView).GetItem (spec);
    }
}
