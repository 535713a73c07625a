// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // As in Unity, calls wired in the inspector (the host adds them with AddPersistentListener) are serialized: Instantiate
    // copies them and RemoveAllListeners keeps them. Runtime listeners are neither copied nor kept. Persistent calls run first.
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> persistent = new List<Delegate>();
        // The static argument typed in the inspector for each persistent call (null: none).
        protected readonly List<object> arguments = new List<object>();
        [NonSerialized] protected readonly List<Delegate> calls = new List<Delegate>();
        public void AddPersistentListener(UnityAction call) => AddCall(call, null);
        // Unity's UnityEventTools.AddBoolPersistentListener: an inspector call with a static bool argument.
        public void AddBoolPersistentListener(UnityAction<bool> call, bool argument) => AddCall(call, argument);
        protected void AddCall(Delegate call, object argument) { persistent.Add(call); arguments.Add(argument); }
        public void RemoveAllListeners() => calls.Clear();
        // Listeners added or removed while invoking take effect from the next Invoke.
        protected void Fire<T>(T arg)
        {
            foreach (var (d, s) in persistent.Zip(arguments).Concat(calls.Select(c => (c, (object)null))).ToArray())
                if (d is UnityAction a) a(); else if (s is bool b) ((UnityAction<bool>)d)(b); else ((UnityAction<T>)d)(arg);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => Fire<object>(null);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddCall(call, null);
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}
