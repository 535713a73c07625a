/*
 * Runs a step that ends once the market's spec item for a specialization has reached the required
 * upgrade step. StartStep finds the item in the step city's market, subscribes to purchases and
 * then checks it at once. Each later purchase of a matching SpecItem is checked again, which
 * reports progress and ends the step when the step is reached.
 */
using UnityEngine;
using System;

public class UpgradeSpecializationController : StepController {

    private UpgradeSpecializationModel upgradeSpecializationModel;

    public UpgradeSpecializationController() {

    }

    public override void StartStep(StepModel stepModel) {
        this.model = stepModel;
        upgradeSpecializationModel = stepModel as UpgradeSpecializationModel;
        var specItem = City.GetByID(upgradeSpecializationModel.CityID).Market.SpecItems
                .Find((item) => item.Specialization == upgradeSpecializationModel.Specialization);
        Debug.Log("specItem is " + specItem + ". Item Specialization is " + upgradeSpecializationModel.Specialization);
        base.StartStep(stepModel);
        EventAggregator.ItemBought.Subscribe(onItemBought);
        checkItem(specItem, true);
    }

    protected void onItemBought(object[] parameters) {
        var baseItem = parameters[0] as Item;
        if (baseItem is SpecItem) {
            var item = baseItem as SpecItem;
            if (item.Specialization == upgradeSpecializationModel.Specialization) {
                Debug.Log("SpecItem.Step is " + item.Step);
                Debug.Log("upgradeSpecializationModel.UpgradeIndex is " + upgradeSpecializationModel.RequiredValue);
                checkItem(item);
            }
        }
    }

    void checkItem(SpecItem item, bool fromMarket = false) {
        // The first check counts one step less than the item reports, so Step 3 from the market
        // gives progress 2, while a bought item's Step counts in full.
        int _asInt = fromMarket ? 1 : 0;
        long step = item.Step - _asInt;
        GoalController.Instance.UpdateProgress(step);
        if (step >= upgradeSpecializationModel.RequiredValue) {
            EventAggregator.ItemBought.UnsubscribeDelayed(onItemBought);
            EndStep();
        }
    }

}
