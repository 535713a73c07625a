/*
 * Shows an animated hand over a world position during a collect step. Initialize moves the camera
 * there and places the hand, and Update projects the position to the screen each frame so the hand
 * follows camera moves. Display switches the component, the animator and the hand together, and
 * HideForSeconds plays the exit clip, waits, then shows the hand again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Singleton;

public class CollectCurrencyView : View {

    [SerializeField] Animator animator;

    [SerializeField] GameObject handContainerGO;

    Vector3 pos;

    public CollectCurrencyView() {

    }

    public void Initialize(Vector3 pos) {
        this.pos = pos;
        Camera cam = CameraController.Instance.MainCamera;

        CameraController.Instance.MoveCameraToTarget(pos);
        handContainerGO.transform.localPosition = Singleton<UiModel>.Instance.GetScreenPosition(pos);
    }

    public override void Display(bool value) {
        this.enabled = value;
        animator.enabled = value;
        handContainerGO.SetActive(value);

        if (!value) {
            // Stopping coroutines here keeps a pending HideForSeconds wait from showing the hand
            // again after it was hidden.
            StopAllCoroutines();
        }
    }

    void OnEnable() { 
        animator.Play("ShowUp");
    }

    void OnDisable() {
    }

    void Update() {
        handContainerGO.transform.localPosition = Singleton<UiModel>.Instance.GetScreenPosition(pos);
    }

    public void HideForSeconds(float seconds) {
        Debug.Log("HideForSeconds " + seconds);
        StopAllCoroutines();
        StartCoroutine(displayHand(seconds));
    }

    IEnumerator displayHand(float seconds, bool value = true) {
        // The clip is the reverse of the final state: with value true the hand exits now and comes
        // back after the wait.
        string clip = value ? "Exit" : "ShowUp";
        animator.Play(clip);
        yield return new WaitForSeconds(seconds);
        Display(value);
    }

    public void Hide() {
        this.enabled = false;
        animator.enabled = false;
        handContainerGO.SetActive(false);
    }
}
