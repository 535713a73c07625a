/*
 * Tracks the current and previous game state and announces transitions. Assigning CurrentState
 * first publishes the ended event for the old state, then the started event for the new one.
 * SetPrevState assigns the previous state again, so each transition's events still fire.
 */
using UnityEngine;

public static class StateController {

	private static State state;
	private static State prevState;

	public static State CurrentState
	{
		get
		{
			return state;
		}
		set
		{
			// Assigning the same state again publishes nothing and leaves prevState unchanged.
			if (value == state)
			{
				Debug.LogWarning("Warning, trying to assign the Same state as a Current: " + state);
				return;
			}
			prevState = state;
			state = value;

			switch (prevState)
			{
			case State.init:
					EventAggregator.InitStateEnded.Publish();
					break;
			case State.idle:
					EventAggregator.IdleStateEnded.Publish();
					break;
			case State.build:
					EventAggregator.BuildStateEnded.Publish();
					break;
			case State.ui:
					EventAggregator.UiStateEnded.Publish();
					break;
			// Leaving externalActivity publishes the focus-return event, while entering it
			// publishes nothing.
			case State.externalActivity:
					EventAggregator.OnFocusFromExternalActivity.Publish();
					break;
			}

			switch (value)
			{
				case State.init:
						EventAggregator.InitStateStarted.Publish();
						break;
				case State.idle:
						EventAggregator.IdleStateStarted.Publish();
						break;
				case State.build:
						EventAggregator.BuildStateStarted.Publish();
						break;
				case State.ui:
						EventAggregator.UiStateStarted.Publish();
						break;
			case State.externalActivity:
				break;
				default:
				Debug.LogWarning("Unknown State");
				break;
			}
		}
	}

	public static void SetPrevState()
	{
		// After this, prevState holds the state just left, so two calls in a row swap back and
		// forth.
		CurrentState = prevState;
	}
}
