/*
 * Runs a drag-and-drop tutorial step that ends when a block is built and the model's condition
 * confirms. StartStep sets the model and then hands over to CityRequiring, which calls Run while
 * the step city is current. Run subscribes to block builds, lets a PathModifier on the model
 * adjust the hint path and shows the hand. EndStep hides the view, drops the subscription and
 * releases the city requirement.
 */
using UnityEngine;
using System;

public class DragNDropController : StepController {

    public static DragNDropController Instance;

    private DragNDropModel dragModel;
    private DragNDropView view;

    public CityRequiring req;

    public DragNDropController() {

    }

    void Awake() {
        Instance = this;
        req = new CityRequiring(this);
    }

    void Start() {
        view = DragNDropView.Instance;
    }

    public override void StartStep(StepModel stepModel) {
        InitializeModel(stepModel);
        base.StartStep(stepModel);

        // dragModel has to be set before OnStepStart, which can call Run at once, and Run reads
        // it.
        dragModel = stepModel as DragNDropModel;
        req.OnStepStart();
    }

    public override void Dispose() {
        EventAggregator.BlockBuilded.UnsubscribeDelayed(onBlockBuilded);
        view.Display(false);
        base.Dispose();
    }

    public override void EndStep() {
        Dispose();
        req.OnStepEnd();
        base.EndStep();
    }

    public override void Run() {
        EventAggregator.BlockBuilded.Subscribe(onBlockBuilded);

        PathModifier pathmodifier = dragModel.GetComponent<PathModifier>();
        if (pathmodifier != null) {
            pathmodifier.ModifyPath(dragModel.Path);
        }

        view.Initialize(dragModel.Path, dragModel.ItemSprite);
        view.Display(true);
        base.Run();
    }

    void onBlockBuilded() {
        if (isConfirmed()) {
            EndStep();
        }
    }

    protected virtual bool isConfirmed() {
        return (model as DragNDropModel).ConditionContainer.Confirm();
    }

    protected virtual void InitializeModel(StepModel stepModel) {
        this.model = stepModel;
    }

}
