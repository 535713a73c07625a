/*
 * Each read of New adds a fresh TimerController to one shared container GameObject, which is
 * created on first use and kept across scene loads.
 */
using UnityEngine;

public static class TimerService
{
    private static GameObject _timerServiceContainer;

    private static GameObject timerServiceContainer
    {
        get
        {
            // Unity's null check also treats a destroyed container as null, so a new container is
            // created in that case.
            if (_timerServiceContainer == null)
            {
                var container = new GameObject("TimerServiceContainer");
                GameObject.DontDestroyOnLoad(container);
                _timerServiceContainer = container;
            }

            return _timerServiceContainer;
        }
    }


    public static TimerController New
    {
        get
        {
            return timerServiceContainer.AddComponent<TimerController>();
        }
    }
}
