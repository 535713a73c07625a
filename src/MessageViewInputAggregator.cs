/*
 * Turns a mouse or touch release into one dialogue screen press per tutorial step. A button that
 * is already held when the component is enabled counts only after it has been released.
 * TouchDetected then blocks further presses until a step succeeds.
 */
using UnityEngine;
using System;

public class MessageViewInputAggregator : MonoBehaviour {

    public bool TouchDetected;
    bool HasCursorPressed;

    public DialogueScreenController DialogueScreenController;

    public MessageViewInputAggregator() {

    }

    void Start() {
        EventAggregator.TutorialStepSucceed.Subscribe(OnTutorialStepSucced);
    }

    void OnEnable() {
        if (Input.GetMouseButton(0)) {
            HasCursorPressed = true;
        }
    }

    void Update() {
        if (!HasCursorPressed && Input.GetMouseButtonUp(0)) {
            if (TouchDetected) {
                return;
            }
            TouchDetected = true;
            DialogueScreenController.onScreenPress();
        }
        if (Input.GetMouseButtonUp(0)) {
            HasCursorPressed = false;
        }
    }

    void OnTutorialStepSucced() {
        TouchDetected = false;
    }
}
