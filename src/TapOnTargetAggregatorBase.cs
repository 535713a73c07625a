/*
 * Base for components that end a tap step. Initialize subscribes through onStart and registers
 * with the view. endStep destroys every registered handler, then fails the step for fail targets
 * or ends it otherwise.
 */
using UnityEngine;

public class TapOnTargetAggregatorBase : MonoBehaviour
{
    protected GameObject arrowGO;
    protected bool isFailTarget;

    public virtual void Initialize(GameObject arrowGO = null, bool isFailTarget = false)
    {
        onStart();
        TapOnTargetView.Instance.Handlers.Add(this);
        this.isFailTarget = isFailTarget;
        if (isFailTarget) return;
        this.arrowGO = arrowGO;
    }

    protected void endStep()
    {
        TapOnTargetView.Instance.DestroyHandlers();
        if (isFailTarget)
        {
            TapOnTargetController.Instance.FailStep();
        }
        else
        {
            TapOnTargetController.Instance.EndStep();    
        }
    }

    protected virtual void onStart()
    {
    }
}
