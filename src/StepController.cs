/*
 * Base behaviour for one tutorial step, driven through StartStep, Run, EndStep, FailStep and
 * Restart, which subclasses override. Neighbour checks read the current step ID and the Steps
 * array of the shared TutorialModel singleton.
 */
using UnityEngine;
using Singleton;

public class StepController : MonoBehaviour {
	public StepModel model;

	public enum Pos {
		Previous = -1,
		Next = 1
	}
	
	/// <summary>
	/// False when the neighbour index leaves 0..Steps.Length-1; with five steps and current ID 4,
	/// Next gives 5, so false. Otherwise compares runtime types.
	/// </summary>
	protected bool IsStepSameType(Pos offset) {
		var currentID = Singleton<TutorialModel>.Instance.CurrentStepModel.ID;
		if (currentID + (int)offset > Singleton<TutorialModel>.Instance.Steps.Length - 1 ||
			currentID + (int)offset < 0)
			return false;
		
		if (Singleton<TutorialModel>.Instance.Steps[currentID + (int)offset].GetType() == model.GetType()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Null on step zero, otherwise the entry before the current ID.
	/// </summary>
	protected StepModel prevStep
	{
		get {
			var currentID = Singleton<TutorialModel>.Instance.CurrentStepModel.ID;
			if (currentID == 0)
				return null;
			return Singleton<TutorialModel>.Instance.Steps[currentID - 1];
		}
	}
	
	/// <summary>
	/// True when this model's ID matches the saved tutorial step.
	/// </summary>
	protected bool IsFirstStepInCurrentSession() {
		if (model.ID == ProgressController.PlayerData.Tutorial.StepID)
			return true;
	
		return false;	
	}
	
	virtual public void StartStep(StepModel stepModel) {
		foreach (var action in stepModel.MutingActions) {
			action();
		}
		GoalController.Instance.Activate(model);
	}
	
	virtual public void Run() {
		Debug.Log("StepController: Run base");
	}
	
	virtual public void EndStep() {
		foreach (var action in model.UnmutingActions) {
			action();
		}
		GoalController.Instance.Deactivate(model, model.UnlockingActions(true));
		
		Debug.Log("EndStep");
	}
	
	virtual public void FailStep() {
		foreach (var action in model.UnmutingActions) {
			action();
		}
		// Reruns the previous step's unlocking actions, passing false.
		if (prevStep != null) {
			foreach (var action in prevStep.UnlockingActions(false)) {
				action();
			}
		}
		EventAggregator.TutorialStepFailed.Publish();
	}
	
	virtual public void Restart() {
		foreach (var action in model.UnmutingActions) {
			action();
		}
		// Dispose runs before StartStep.
		this.Dispose();
		StartStep(model);
	}
	
	virtual public void Dispose() {
		
	}
	
	virtual public bool IsCompleted() {
		return false;	
	}
}
