/*
 * Shows the goal panel for the current tutorial step and closes it when the step is done. Activate
 * picks the panel from the step model: a staged or a plain progress bar for progress steps,
 * otherwise text. The chosen progress view then receives the UpdateProgress calls. Deactivate
 * stores the follow-up actions, then either completes at once or plays an exit animation.
 * CompleteGoal runs those actions and publishes that the step succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoalController : MonoBehaviour {

    public static GoalController Instance;
    private GoalView view;
    /// <summary>
    /// Null for text goals, which makes UpdateProgress do nothing and selects the text animations.
    /// </summary>
    private IUpgradable currentUpgradableView;

    public TextTypeGoalView textTypeGoalView;
    public ProgressTypeGoalView progressTypeGoalView;
    public ProgressTypeGoalStagedView progressTypeGoalStagedView;

    private List<Action> actions;

    public GoalController() {

    }

    void Awake() {
        Instance = this;
        view = GoalView.Instance;
    }

    public bool IsGoalAccesable() {
        if (TutorialModel.Instance.CurrentStepModel.isGoalVisiable) {
            return true;
        }
        return false;
    }

    private void InitializeCurrentView(StepModel stepModel) {

        if (stepModel is ProgressStepModel) {
            ProgressStepModel progressStepModel = stepModel as ProgressStepModel;
            if (stepModel.isProgressBarTextVisible) {
                progressTypeGoalStagedView.Initialize(progressStepModel.Goaltext, progressStepModel.RequiredValue);
                view.DisplayGoalGO("ProgressTypeGoalStagedView");
                currentUpgradableView = progressTypeGoalStagedView;
            } else {
                progressTypeGoalView.Initialize(progressStepModel.Goaltext, progressStepModel.RequiredValue);
                view.DisplayGoalGO("ProgressTypeGoalView");
                currentUpgradableView = progressTypeGoalView;
            }
        } else {
            textTypeGoalView.Initialize(stepModel.Goaltext);
            view.DisplayGoalGO("TextTypeGoalView");
            currentUpgradableView = null;
        }
    }

    public void UpdateProgress(long currentProgress) {
        if (currentUpgradableView != null) {
            currentUpgradableView.UpdateProgress(currentProgress);
        }
    }

    public void Activate(StepModel stepModel) {

        if (!stepModel.isGoalVisiable) {
            return;
        }

        InitializeCurrentView(stepModel);

        if (!stepModel.hasShowUpAnimation) {
            return;
        }

        string animationName = (currentUpgradableView == null) ? "TextTypeGoalShowUp" : "ProgressTypeGoalShowUp";

        view.Play(animationName, false);
    }

    public void Deactivate(StepModel stepModel, List<Action> actions) {
        Debug.Log(actions);
        // Kept for CompleteGoal, which may run later through OnGoalShown; each Deactivate replaces
        // the earlier list.
        this.actions = actions;

        // A hidden goal skips every animation and completes at once; a visible goal without a
        // complete animation is hidden first.
        if (!stepModel.isGoalVisiable) {
            CompleteGoal();
            return;
        }
        if (!stepModel.hasCompleteAnimation) {
            view.HideActiveGoalGO();
            CompleteGoal();
            return;
        }

        SoundController.Instance.OnTutorialStepCompleted();

        string animationName = (currentUpgradableView == null) ? "TextTypeGoalExit" : "ProgressTypeGoalExit";

        // Nothing in this branch calls CompleteGoal; the step completes only when OnGoalShown or
        // CompleteGoal is called later.
        view.Play(animationName, true);
    }

    static void run(List<Action> actions) {
        if (actions != null) {
            foreach (var action in actions) {
                action();
            }
            Debug.Log("Wow i made it");
        } else {
            Debug.Log(actions);
        }
    }

    public void CompleteGoal() {
        // The actions run in list order before the success event, so their feature changes are in
        // place when its listeners run.
        run(actions);
        EventAggregator.TutorialStepSucceed.Publish();
    }

    public void OnGoalShown() {
        CompleteGoal();
    }
}
