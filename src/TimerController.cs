/*
 * Counts a float down from a release time in fixed steps. It calls an optional tick callback after
 * each step and a release callback at zero, then either restarts or destroys itself. When focus
 * returns, the away time reported by the focus event is subtracted. An optional TimerView on the
 * same object shows the remaining time while isVisible is true.
 */
using System;
using UnityEngine;

public class TimerController : MonoBehaviour
{
	protected float releaseTime;
	protected float currentTime;
		public float GetCurrentTime()
		{
			return currentTime;
		}
	protected float subCurrentTime;
	protected float subRealeseTime;

	protected Action onRelease;
	protected Action<float> onTick;
	protected Action onDispose;

	TimerView view;

	public void Initialize(float releaseTime, Action onRelease, bool isCycled= false, float updateRate = 1f, float currentTime = 0, Action onDispose = null)
	{
		enabled = true;
		this.onDispose = onDispose;

        this.releaseTime = releaseTime;
		// A start time of 0 means the timer starts full at releaseTime.
		if (currentTime == 0)
            this.currentTime = releaseTime;
		else
			this.currentTime = currentTime;
		subRealeseTime = updateRate;
		if (isCycled)
		{
			this.onRelease = () =>
			{
				onRelease();
				currentTime = 0;
			};
		}
		else
		{
			this.onRelease = () =>
			{
				onRelease();
				// Non-cycled timers destroy this component after their first release.
				Dispose();
			};
		}

		view = GetComponent<TimerView>();
		if (view != null)
		{
			view.Initialize(releaseTime);
		}

		EventAggregator.OnApplicationFocus.Subscribe(onFocusBack);
	}

	/// <summary>
	/// Disabling the component stops Update, but the focus handler still subtracts away time.
	/// </summary>
	public void Pause()
	{
		enabled = false;
	}

	public void Resume()
	{
		enabled = true;
	}

	void onFocusBack(params object[] parameters)
	{
		var ts = (TimeSpan) parameters[0];
		// Can push currentTime below zero, and the release then happens on the next step.
		currentTime -= (float)ts.TotalSeconds;
	}

	public void Dispose()
	{
		if (onDispose != null)
		{
			onDispose();
		}
		EventAggregator.OnApplicationFocus.Unsubscribe(onFocusBack);
		Destroy(this);
	}

	public void SetOnTick(Action<float> onTick = null)
	{
		this.onTick = onTick;
		// A new tick callback is called at once with the current value.
		if (onTick !=null)
			this.onTick(currentTime);
	}

	public void UnsetOnTick()
	{
		onTick = null;
	}

	public bool isVisible
	{
		set
		{
			if (view==null)
			{
				Debug.LogException(new Exception("View has not been assigned Exception"));
				return;
			}
			if (value)
			{
				onTick = (a) => { view.UpdateElements(currentTime); };
				onTick(currentTime);
			}
			else
			{
				onTick = null;
			}
		}
	}
	public void Update()
	{
		internalUpdate();
	}
	protected virtual void internalUpdate()
	{
		// Time accumulates until it reaches updateRate, then one step is taken and the leftover is
		// dropped. For example, with updateRate 1 and releaseTime 10, the value goes 9, 8, ... 0
		// over about ten seconds, is reset to 10, and then onRelease runs.
		if (subCurrentTime < subRealeseTime)
		{
			subCurrentTime += Time.deltaTime;
		}
		else
		{
			subCurrentTime = 0;
			currentTime -= subRealeseTime;
			if (onTick != null)
				onTick(currentTime);
			if (currentTime <= 0)
			{
				currentTime = releaseTime;
				onRelease();
			}
		}
	}
}
