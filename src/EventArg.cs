/*
 * Keeps a list of callbacks that take an object array and runs them in subscription order on
 * Publish. While callbacks are running, Subscribe and Unsubscribe queue their change instead of
 * touching the list being iterated. These queues, also fed directly by the Delayed methods, are
 * applied at the start of the next Publish, so such changes take effect only from then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventArg
{
    bool isPublishing;
    readonly List<Action<object[]>> callbacks = new List<Action<object[]>>();
    readonly List<Action<object[]>> callbacksToRemove = new List<Action<object[]>>();
    readonly List<Action<object[]>> callbacksToAdd = new List<Action<object[]>>();

    public void Subscribe(Action<object[]> callback)
    {
        if (isPublishing)
        {
            callbacksToAdd.Add(callback);
        }
        else
        {
            callbacks.Add(callback);
        }
    }

    public void SubscribeDelayed(Action<object[]> callback)
    {
        callbacksToAdd.Add(callback);
    }

    public void Unsubscribe(Action<object[]> callback)
    {
        if (isPublishing)
        {
            callbacksToRemove.Add(callback);
        }
        else
        {
            callbacks.Remove(callback);
        }
    }

    public void UnsubscribeDelayed(Action<object[]> callback)
    {
        callbacksToRemove.Add(callback);
    }

    public void Publish(params object[] parameters)
    {
        // A Publish called from inside a callback is logged and dropped, not nested.
        if (isPublishing)
        {
            Debug.LogException(new Exception("Is Already Publishing Exception!"));
            return;
        }

        isPublishing = true;

        callbacks.AddRange(callbacksToAdd);
        callbacksToAdd.Clear();

        callbacksToRemove.ForEach(p => callbacks.Remove(p));
        callbacksToRemove.Clear();

        for (var i = 0; i < callbacks.Count; i++)
        {
            callbacks[i](parameters);
        }

        isPublishing = false;
    }
}
