/*
 * Animator state hook for the drag hint: entering ShowUp snaps the hand back to its start, and
 * entering Drag starts the move to the end.
 */
using UnityEngine;

public class DragNDropBehaviour : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex) {
        if (animatorStateInfo.IsName("ShowUp")) {
            animator.GetComponent<DragNDropView>().MoveHandBack();
        }

        if (animatorStateInfo.IsName("Drag")) {
            animator.GetComponent<DragNDropView>().MoveHand();
        }
    }

}
