/*
 * Runs a step that shows an on-screen speech message. StartStep queues a UI action that starts a
 * coroutine; it waits one frame, then passes the text and this controller to CharSpeech. EndStep
 * only publishes step success and does not call the base EndStep.
 */
using System;
using System.Collections;
using UnityEngine;

public class OnScreenMessageController : StepController {

    public static OnScreenMessageController Instance;

    OnScreenMessageModel onScreenModel;

    public OnScreenMessageController() {

    }

    void Awake() {
        Instance = this;
    }

    IEnumerator showOnScreen() {
        yield return null;
        CharSpeech.Instance.OnTutorialScreenMessageStarted(onScreenModel.MessageText, this);
    }

    public override void StartStep(StepModel stepModel) {
        this.model = stepModel;
        onScreenModel = stepModel as OnScreenMessageModel;
        Action action = () => {
            StartCoroutine(showOnScreen());
        };
        UiController.Instance.AddUIAction(action);
    }

    public override void EndStep() {
        EventAggregator.TutorialStepSucceed.Publish();
    }
}
