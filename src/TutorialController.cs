/*
 * Drives the tutorial as a sequence of steps. Run gathers the step controllers, subscribes to the
 * step success and failure events, initializes the model, then starts the current step. Success
 * advances one step and publishes the new ID. Failure, or an exception while starting a step, goes
 * back one step and starts that one. GetStepController maps each model type to its controller.
 */
using System;
using Events;
using UnityEngine;
using Singleton;


public class TutorialController : Singleton<TutorialController>
{
    public TutorialModel model;
    private MessageController messageController;
    private TapOnTargetController tapOnTargetController;
    private CollectCurrencyController collectCurrencyController;
    private DragNDropController dragNDropController;
    private TapOn3DTargetController tapOn3DTargetController;
    private OnScreenMessageController onScreenMessageController;
    private SetSpecializationController setSpecializationController;
    private UpgradeSpecializationController upgradeSpecializationController;
    private WaitForEventController waitForEventController;


    void OnStepSucced()
    {
        // Finishing the final step, for example ID 9 of 10 steps, ends the tutorial instead of
        // moving past the array.
        if (model.CurrentStepModel.ID + 1 == model.Steps.Length) 
        {
            terminateTutorial();
            return;
        }
        moveNext();
        // Published after moveNext, so the ID sent is that of the step about to start.
        EventAggregator.TutorialStepCompleted.Publish(new object[1]{model.CurrentStepModel.ID});
        StartStep(model.CurrentStepModel);
    }

    public void Run()
    {
        initialize();
        StartStep(model.CurrentStepModel);
    }

    void initialize()
    {
        var controller = GameObject.Find("Controller/TutorialController");
        messageController = MessageController.Instance;
        tapOnTargetController = TapOnTargetController.Instance;
        collectCurrencyController = CollectCurrencyController.Instance;
        dragNDropController = DragNDropController.Instance;
        tapOn3DTargetController = TapOn3DTargetController.Instance;
        onScreenMessageController = OnScreenMessageController.Instance;
        // These three controllers are looked up by object name, so active GameObjects with those
        // names must exist in the scene.
        waitForEventController = GameObject.Find("WaitForEventController").GetComponentInChildren<WaitForEventController>();
        setSpecializationController = GameObject.Find("SetSpecializationController").GetComponentInChildren<SetSpecializationController>();
        upgradeSpecializationController = GameObject.Find("UpgradeSpecializationController").GetComponentInChildren<UpgradeSpecializationController>();

        EventAggregator.TutorialStepSucceed.Subscribe(OnStepSucced);
        EventAggregator.TutorialStepFailed.Subscribe(OnStepFailed);

        // model.Initialize sets CurrentStepModel, which Run starts right after.
        model.Initialize();
    }


    void OnStepFailed()
    {
        moveBack();
        StartStep(model.CurrentStepModel);
    }

    private void moveNext()
    {
        Debug.Log("Move");
        move(1);
    }
    private void moveBack()
    {
        move(-1);

    }
    private void move(int offset)
    {
        // IDs equal array indices, as set in TutorialModel.cacheStepsInfo. For example, ID 4 with
        // offset -1 selects Steps[3].
        int newStep = model.CurrentStepModel.ID + offset;
        model.CurrentStepModel = model.Steps[newStep];
    }



    private void StartStep(StepModel stepModel)
    {
        // Once the tutorial is marked finished, no step starts.
        if (model.IsTutorialFinished)
        {
            return;
        }
        try
        {
            GetStepController(stepModel).StartStep(stepModel);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            OnStepFailed();
        }
    }

    public StepController GetStepController(StepModel stepModel)
    {
        StepController stepController = null;
        // Matches on runtime type. A model of none of these types yields null.
        switch (stepModel)
        {
            case MessageModel _:
                stepController = messageController;
                break;
            case TapOnTargetModel _:
                stepController = tapOnTargetController;
                break;
            case CollectCurrencyModel _:
                stepController = collectCurrencyController;
                break;
            case DragNDropModel _:
                stepController = dragNDropController;
                break;
            case TapOn3DTargetModel _:
                stepController = tapOn3DTargetController;
                break;
            case OnScreenMessageModel _:
                stepController = onScreenMessageController;
                break;
            case SetSpecializationModel _:
                stepController = setSpecializationController;
                break;
            case UpgradeSpecializationModel _:
                stepController = upgradeSpecializationController;
                break;
            case WaitForEventModel _:
                stepController = waitForEventController;
                break;
        }
        return stepController;
    }

    private void terminateTutorial()
    {
    }
}
