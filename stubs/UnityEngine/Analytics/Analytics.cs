// Stand-in for UnityEngine.Analytics (Unity Analytics): records each custom event in memory and logs it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string Name, Dictionary<string, object> Params)> Events = new List<(string, Dictionary<string, object>)>();

        public static void CustomEvent(string name) => CustomEvent(name, new Dictionary<string, object>());
        public static void CustomEvent(string name, IDictionary<string, object> p)
        {
            Events.Add((name, new Dictionary<string, object>(p)));
            Debug.Log("Unity Analytics event " + name + " " + string.Join(", ", p));
        }
    }
}
