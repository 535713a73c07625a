/*
 * Per-frame state machine for dragging a build item off its menu area. ObjectItemController sets
 * Mode to start a drag, and Update dispatches on it. Leaving the collider shows the bin and
 * switches to the outside mode. Releasing the pointer ends the drag, and the Inactive mode then
 * disables the collider and this component until the controller re-enables them.
 */
using UnityEngine;

public class ObjectItemAggregator : MonoBehaviour
{
    private Vector3 cachedPosition;
    const float gainDist = 60;

    Collider Collider;
    public ObjectItemView View;
    public Modes Mode;

    public enum Modes { InsideColliderArea, OutSideColliderArea, Inactive};

    void Awake()
    {
        cachedPosition = transform.position;
        Collider = transform.gameObject.GetComponent<SphereCollider>();
        // Starting Inactive means the first Update turns the collider and this component off.
        Mode = Modes.Inactive;
    }

    private void Update()
    {
        SwitchMode();
    }

    private void SwitchMode()
    { 
        switch (Mode)
        {
            case Modes.InsideColliderArea:
                AggregateInsideTheArea();
                break;
            case Modes.OutSideColliderArea:
                AggregateOutsideTheArea();
                break;
            case Modes.Inactive:
                TurnOff();
                break;
        }
    }

    private void AggregateInsideTheArea()
    {
        // Release inside the area ends the drag without placing anything.
        if (Input.GetMouseButtonUp(0))
        {
            // Releasing inside the area only returns the game to idle.
            Mode = Modes.Inactive;
            StateController.CurrentState = State.idle;
            return;
        }

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Collider.Raycast tests only this collider, up to 100 units. Once the pointer leaves it,
        // soft currency is selected and the bin is shown.
        if (Collider.Raycast(ray, out hit, 100) == false)
        {
            BuildController.SelectedSpecialization = Currency.Soft;
            View.DisplayBin(true);
            Mode = Modes.OutSideColliderArea;
        }
    }

    private void AggregateOutsideTheArea()
    {
        if (Input.GetMouseButtonUp(0))
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Releasing back over the area cancels placement with CancelByUser. Releasing anywhere
            // else only hides the bin.
            if (Collider.Raycast(ray, out hit, 100))
            {
                StateController.CurrentState = State.idle;
                BuildController.Instance.DenyToPlace(Build.DenyReasons.CancelByUser);
            }
            View.DisplayBin(false);
            Mode = Modes.Inactive;
        }
    }

    private void TurnOff()
    {
        Collider.enabled = false;
        enabled = false;
    }
}
