/*
 * Step data: an optional item sprite, the condition that ends the step and the hint path.
 */
using UnityEngine;

public class DragNDropModel : StepModel {

    public Sprite ItemSprite;
    public ConditionContainer ConditionContainer;
    public Transform Path;

}
