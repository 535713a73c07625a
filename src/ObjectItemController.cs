/*
 * Build menu item. It holds the item's ObjectTypes value and arms the ObjectItemAggregator, in
 * inside or outside mode, when a drag starts or an object of its type is selected.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public class ObjectItemController : MonoBehaviour
{
    public ObjectTypes ItemType;

    public GameObject AggregatorGO;
    ObjectItemAggregator aggregator;
    Collider agregatorCollider;

    public ObjectItemView view;

    public void Initialize()
    {
        view = GetComponent<ObjectItemView>();
        // The GameObject's name must spell an ObjectTypes member exactly, or Enum.Parse throws.
        ItemType = (ObjectTypes)Enum.Parse(typeof(ObjectTypes), transform.name);
        aggregator = AggregatorGO.GetComponent<ObjectItemAggregator>();
        agregatorCollider = AggregatorGO.GetComponent<Collider>();
    }

    public void OnPointerDown()
    {
        BuildController.selectedItemType = ItemType;
        StateController.CurrentState = State.build;
        // The previous grid object is discarded before the drag starts inside the area.
        BuildController.Instance.DisposeCurrentGridObject();
        aggregator.enabled = true;
        agregatorCollider.enabled = true;
        aggregator.Mode = ObjectItemAggregator.Modes.InsideColliderArea;
    }

    public void OnThisTypeObjectSelected()
    {
        BuildController.selectedItemType = ItemType;
        if(view.isActiveAndEnabled)
            view.DisplayBin(true);
        aggregator.enabled = true;
        agregatorCollider.enabled = true;
        // Selecting an object of this type starts in outside mode, so releasing over the area
        // cancels placement.
        aggregator.Mode = ObjectItemAggregator.Modes.OutSideColliderArea;
    }

    public void SetItemState(bool value)
    {
        view.SetItemState(value);
    }
}
