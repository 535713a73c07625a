/*
 * Click handlers for the 3D tap tutorial step. One is a trigger collider that ends the step on
 * mouse release unless the build controller reports the tap threshold exceeded. The other is a
 * pointer-up component on a UI target that removes itself and ends the step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TapOn3DBase : MonoBehaviour
{
    public virtual void Dispose()
    {
        Debug.Log("Dispose Base");
    }
}


public class TapOn3DColliderAggregator : TapOn3DBase
{

    void Start()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        // Without this, mouse events would pass through the trigger collider set on the line
        // above.
        Physics.queriesHitTriggers = true;
    }

    void OnMouseUp()
    {
        Debug.Log("OnMouseUp");
      if (!Singleton.Singleton<BuildController>.Instance.isTapThresholdExceeded())
        {
            TapOn3DTargetController.Instance.OnColliderPress();    
        }         
    }

    public override void Dispose()
    {
        Destroy(gameObject);
    }
}

public class Target3DAggregator : TapOn3DBase, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        Dispose();
        TapOn3DTargetController.Instance.EndStep();
    }

    public override void Dispose()
    {
        Debug.Log("Dispose override");
        base.Dispose();
        Destroy(this);
    }
}
