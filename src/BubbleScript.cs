/*
 * Hides the bubble object when its animation ends or when the UI state starts, and drops that
 * subscription on destroy.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour {
    public GameObject BubbleGO;
    void Start () {
        EventAggregator.UiStateStarted.Subscribe (onUimodeStarted);
    }
    public void OnAnimationEnded () {
        SetInvisible ();
    }

    void SetInvisible () {
        BubbleGO.SetActive (false);
    }

    void onUimodeStarted () {
        SetInvisible ();
    }
    void OnDestroy(){
    EventAggregator.UiStateStarted.Unsubscribe (onUimodeStarted);
    }
}
