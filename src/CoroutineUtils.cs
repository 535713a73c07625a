/*
 * Runs enumerators and delayed actions on the MonoBehaviour in Coroutiner.Instance, so that
 * object's Awake must have run before anything here starts a coroutine. Chain, DelaySeconds,
 * WaitForSeconds and WaitforAnimaAndExecute return enumerators that the caller starts.
 * StartAtNextFrame and the Start overloads start their coroutines themselves.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
    /// <summary>
    /// делает по очереди несколько enumerator-ов.
    /// </summary>
    public static IEnumerator Chain(params IEnumerator[] actions)
    {
        foreach (var action in actions)
        {
            // Yielding the started Coroutine makes Chain wait until each enumerator finishes
            // before it starts the next one.
            yield return Coroutiner.Instance.StartCoroutine(action);
        }
    }

    public static void StartAtNextFrame(params Action[] actions)
    {
        foreach (var item in actions)
        {
            // Each action gets its own coroutine, so every action runs one frame later and none
            // waits for another.
            Coroutiner.Instance.StartCoroutine(startAtNextframe(item));
        }
    }

    private static IEnumerator startAtNextframe(Action action)
    {
        yield return null;
        action.Invoke();
    }

    public static IEnumerator DelaySeconds(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    public static IEnumerator WaitForSeconds(float time)
    {
        yield return new WaitForSeconds(time);
    }

    public static void Start(Action action, float delay = 0, bool delayAtStart = true)
    {
        Coroutiner.Instance.StartCoroutine(start(action, delay, delayAtStart));
    }

    public static void Start(IEnumerator iEnum)
    {
        Coroutiner.Instance.StartCoroutine(iEnum);
    }

    private static IEnumerator start(Action action, float delay = 0, bool delayAtStart = true)
    {
        // With delayAtStart the wait comes before the action. Otherwise the action runs at once
        // and the trailing wait only keeps the coroutine alive longer.
        if (delayAtStart)
        {
            yield return new WaitForSeconds(delay);
        }
        action.Invoke();
        if (!delayAtStart)
        {
            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// Дождаться анимации и выполнить callback.
    /// </summary>
    public static IEnumerator WaitforAnimaAndExecute(Action action, Animation animation, float offsetValue = 1)
    {
        // Stop then Play restarts the clip from the beginning. The wait is the clip length plus
        // offsetValue, so a 2-second clip with the default offset calls back after 3 seconds.
        animation.Stop();
        animation.Play();

        yield return new WaitForSeconds(animation.clip.length + offsetValue);
        action.Invoke();
    }

}
