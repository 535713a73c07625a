/*
 * Runs the tutorial step that points at a 3D object. StartStep mutes a feature that depends on the
 * model's object type and notifies CityRequiring. Run resolves the target, shows the arrow view
 * over it and moves the camera there. The step ends when the target is tapped or, for a singleton
 * building, when that building opens. Dispose undoes the building lock, the Opened subscription
 * and the aggregator. Run must follow StartStep, since it reads the model set there.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; 
using Singleton;

public class TapOn3DTargetController : StepController
{
    public static TapOn3DTargetController Instance;
    public CityRequiring req;

    private Transform target;
    private Building building;
    private TapOn3DTargetModel tapOn3DTargetModel;
    private TapOn3DBase aggregator;
    private TapOn3DTargetView view;

    private void Awake()
    {
        Instance = this;
        req = new CityRequiring(this);
    }

    void Start()
    {
        view = TapOn3DTargetView.Instance;
    }

    public override void StartStep(StepModel stepModel)
    {
        model = stepModel;
        // TutorialController.GetStepController sends only TapOn3DTargetModel steps to this
        // controller, so the as-cast yields that type.
        tapOn3DTargetModel = stepModel as TapOn3DTargetModel;
        
        // Mutes the screen tied to the target: the market screen for the dashboard button, the
        // building screen for a singleton. Area mutes nothing.
        if (tapOn3DTargetModel.ObjectType == TapOn3DTargetModel.ObjectTypes.MarketDashboardButton)
        {
            model.Mute(FeatureType.MarketScreen);
        } else if (tapOn3DTargetModel.ObjectType == TapOn3DTargetModel.ObjectTypes.Singleton)
        {
            model.Mute(FeatureType.BuildingScreen);
        }
        
        base.StartStep(stepModel);
        req.OnStepStart();
    }

    public override void Run()
    {
        // Initialize sets target, building and aggregator, so it must run before the view and
        // camera read target.
        Initialize(tapOn3DTargetModel.ObjectType);

        view.Initialize(target);
        view.Display(true);
        CameraController.Instance.MoveCameraToTarget(target.position);
        base.Run();
    }

    public override void Dispose()
    {
        view.Display(false);
        if (aggregator != null)
        {
            aggregator.Dispose();
        }

        // Unlocks the building and drops the Opened subscription, so a later opening of that
        // building no longer ends this step.
        if (building != null)
        {
            building.IsLocked = false;
            building.Opened.Unsubscribe(onBuildingOpen);
        }
        base.Dispose();

    }

    public void OnColliderPress()
    {
        switch (tapOn3DTargetModel.ObjectType)
        {
            case TapOn3DTargetModel.ObjectTypes.MarketDashboardButton:
                
                break;
            case TapOn3DTargetModel.ObjectTypes.Singleton:
                
                break;
            case TapOn3DTargetModel.ObjectTypes.Area:
                
                break;
        }

        EndStep();
    }

    public override void EndStep()
    {
        // Dispose runs first to hide the view and release the building before CityRequiring and
        // the base class see the step as ended.
        Dispose();
        req.OnStepEnd();
        base.EndStep();
    }

    public void Initialize(TapOn3DTargetModel.ObjectTypes objectType)
    {
        switch (objectType)
        {
            case TapOn3DTargetModel.ObjectTypes.MarketDashboardButton:

               // Locks the most recently added market building while the step runs. Dispose
               // unlocks it.
               building = BuildController.MarketBuildingList.GetLast();
               building.IsLocked = true;
               // The EventTrigger is searched for even on inactive children. A Target3DAggregator
               // added to it ends the step on pointer release.
               target = building.Dashboard.GetComponentInChildren<EventTrigger>(true).transform;
               aggregator = target.gameObject.AddComponent<Target3DAggregator>(); 
                break;

            case TapOn3DTargetModel.ObjectTypes.Singleton:
       
                // Uses the first house building with exactly one block, and spawns one if none
                // exists. This case adds no aggregator: the step ends through onBuildingOpen.
                var block = getSingleton();
                if (block == null)
                {
                    block = Singleton.Singleton<BuildController>.Instance.SpawnSingletone();  
                } 
           
                building = block.Building;
                building.IsLocked = true;

                building.Opened.Subscribe(onBuildingOpen);
                target = GetTarget(block.EmptyBlock.transform);
                break;

            case TapOn3DTargetModel.ObjectTypes.Area:
                
                 // Targets the Button under the area controller's first element.
                 target = AreaController.FirstElement.GetComponentInChildren<Button>().transform;
                 aggregator = target.gameObject.AddComponent<Target3DAggregator>(); 
                 break;
        }
    }

    private void onBuildingOpen()
    {
        // EndStep runs one frame later rather than inside the Opened callback, which EndStep
        // unsubscribes from.
        StartCoroutine(endStep());
    }
    
    private IEnumerator endStep()
    {
        yield return null ;
        EndStep();
    }

    private Block getSingleton()
    {
        // Returns the first block of the first house building that has exactly one block, or null.
        // For example, block counts 3, 1, 1 pick the second building.
        foreach (var building in BuildController.HouseBuildingList)
        {
            if (building.Blocks.Count == 1)
            {
                return building.Blocks[0];
            }
        }
        return null;
    }

    private Transform GetTarget(Transform transform)
    {
        return transform;
    }
}
