/*
 * Runs a dialogue step. StartStep only sets the model and opens the dialogue window with this
 * controller, and the base step start waits until OnInvoke is called. EndStep logs the window
 * queue size and then ends as usual.
 */
using UnityEngine;
using System;

public class MessageController : StepController {

    public static MessageController Instance;
    public MessageModel MessageModel;

    public MessageController() {

    }

    public void Awake() {
        Instance = this;
    }

    public override void StartStep(StepModel stepModel) {
        this.model = stepModel;
        this.MessageModel = stepModel as MessageModel;
        UiController.ShowWindow(WindowName.Dialogue, this);
    }

    public void OnInvoke() {
        base.StartStep(model);
    }

    public override void EndStep() {
        Debug.Log("Windows que count is " + UiController.Instance.WindowsQueue.Count );

        base.EndStep();
    }
}
