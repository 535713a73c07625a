// Stand-in for the devtodev analytics SDK: records each event in memory and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace DevToDev
{
    public class CustomEventParams
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void AddParam(string key, string value) => Values[key] = value;
        public void AddParam(string key, int value) => Values[key] = value;
        public void AddParam(string key, long value) => Values[key] = value;
        public void AddParam(string key, double value) => Values[key] = value;
    }

    public static class Analytics
    {
        /// <summary>
        /// Keeps every event in this list in memory and only logs it; the real devtodev SDK sends
        /// events to its analytics service instead.
        /// </summary>
        public static readonly List<(string Name, Dictionary<string, object> Params)> Events = new List<(string, Dictionary<string, object>)>();

        public static void Tutorial(int step) => Record("Tutorial", new Dictionary<string, object> { ["step"] = step });
        public static void CustomEvent(string name) => Record(name, new Dictionary<string, object>());
        public static void CustomEvent(string name, CustomEventParams p) => Record(name, new Dictionary<string, object>(p.Values));

        static void Record(string name, Dictionary<string, object> p)
        {
            Events.Add((name, p));
            Debug.Log("DevToDev event " + name + " " + string.Join(", ", p));
        }
    }
}

namespace DTDEditor
{
    public enum DTDPlatform { Android }

    public class DevToDevSDK : MonoBehaviour
    {
        // Holds DTDCredentials[]; that type is in the game assembly (src/DTDEditor), which references this one.
        public object[] Credentials;
    }
}
