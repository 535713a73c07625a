/*
 * Runs the UI tap tutorial step. StartStep runs at once when the model ignores the city, and
 * otherwise defers to CityRequiring. Run resolves the target, optionally through a TargetFinder on
 * the model, and sets up the arrow and handlers. EndStep tears these down.
 */
using UnityEngine;
using Singleton;

public class TapOnTargetController : StepController
{
    public static TapOnTargetController Instance;
    private TapOnTargetModel tapOnTargetModel;
    private CityRequiring req;
    private TapOnTargetView view;
    private void Awake()
    {
        Instance = this;
        req = new CityRequiring(this);
    }

    private void Start()
    {
        view = TapOnTargetView.Instance;
    }

    public override void Run()
    {
        // A TargetFinder on the model's object replaces the serialized TargetGO, so the target can
        // be found at run time.
        var finder = tapOnTargetModel.GetComponent<TargetFinder>();
        Debug.Log("Run");
        if (finder != null)
        {
            Debug.Log("finder != null");
            tapOnTargetModel.TargetGO = finder.Find();
        }
        
        view.Initialize(tapOnTargetModel.ArrowPos, tapOnTargetModel.ArrowRot, tapOnTargetModel.TargetGO, 
            tapOnTargetModel.FailTargetGOs);
        view.Display(true);

	    
        
        base.Run();
    }

    public override void Dispose()
    {
        view.Display(false);
        view.Dispose();
        base.Dispose();
    }

    public override void StartStep(StepModel stepModel)
    {
        model = stepModel;
        base.StartStep(model);
        tapOnTargetModel = stepModel as TapOnTargetModel;
        if (tapOnTargetModel.IgnoreCity)
        {
            Run();
        }
        else
        {
            req.OnStepStart();
        }
    }

    public override void EndStep()
    {
        Dispose();
        // Only steps that went through CityRequiring at start report their end to it.
        if (!tapOnTargetModel.IgnoreCity)
        {
            req.OnStepEnd();
        }
        base.EndStep();
    }
}
