/*
 * The parameterless counterpart of EventArg: callbacks run in the order they were added, and
 * additions or removals made during a run wait in the two pending lists. Those lists are merged at
 * the start of the next Publish, adds before removes, so a callback newly queued for both is
 * dropped before it is ever called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Events
{
    public class Event
    {
        bool isPublishing;


        readonly List<Action> callbacks = new List<Action>();
        readonly List<Action> callbacksToRemove = new List<Action>();
        readonly List<Action> callbacksToAdd = new List<Action>();

        public void Subscribe(Action callback)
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

        public void SubscribeDelayed(Action callback)
        {
            callbacksToAdd.Add(callback);
        }

        public void Unsubscribe(Action callback)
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

        public void UnsubscribeDelayed(Action callback)
        {
            callbacksToRemove.Add(callback);
        }

        public void Publish()
        {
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

            // Count is read on each pass, but the list does not grow during the loop, because
            // every change made from a callback is queued.
            for (var i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }

            isPublishing = false;

        }
    }
}
