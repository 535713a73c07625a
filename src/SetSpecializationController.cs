/*
 * Runs a step that ends when a building item with the model's specialization is bought. StartStep
 * subscribes to purchases before the base start runs. The first matching purchase unsubscribes and
 * ends the step, and any other item is ignored.
 */
using UnityEngine;

public class SetSpecializationController : StepController {

    protected SetSpecializationModel setSpecializationModel;

    public SetSpecializationController() {

    }

    protected void onItemBought(object[] parameters) {
        var baseItem = parameters[0] as Item;
        if (baseItem is BuildingItem) {
            var item = baseItem as BuildingItem;
            if (item.Specialization == setSpecializationModel.Specialization) {
                EventAggregator.ItemBought.UnsubscribeDelayed(onItemBought);
                EndStep();
            }
        }
    }

    public override void StartStep(StepModel stepModel) {
        this.model = stepModel;
        setSpecializationModel = stepModel as SetSpecializationModel;
        EventAggregator.ItemBought.Subscribe(onItemBought);
        base.StartStep(stepModel);
    }

    public override void EndStep() {

        base.EndStep();
    }
}
