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
        [NonSerialized] protected readonly List<Delegate> calls = new List<Delegate>();
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        // Listeners added or removed while invoking take effect from the next Invoke.
        protected void Fire<T>(T arg)
        {
            foreach (var d in persistent.Concat(calls).ToArray())
                if (d is UnityAction a) a(); else ((UnityAction<T>)d)(arg);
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
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}
