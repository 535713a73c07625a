// Stand-in for UnityEngine.RemoteSettings: the remote service is out of reach, so keys come from a local JSON object file the host names.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static string FilePath;
        public static event Action Updated;
        static JObject values = new JObject();
        static DateTime readAt;

        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var t) ? (float)t : defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => values.TryGetValue(key, out var t) ? (bool)t : defaultValue;

        // Reads the file and raises Updated; nothing when there is no file.
        public static void ForceUpdate()
        {
            if (FilePath == null || !File.Exists(FilePath)) return;
            readAt = File.GetLastWriteTimeUtc(FilePath);
            values = JObject.Parse(File.ReadAllText(FilePath));
            Debug.Log("RemoteSettings: " + values.Count + " keys read from " + FilePath);
            Updated?.Invoke();
        }

        // Polls the service: raises Updated when the file is new or changed since the last read.
        public static void CallOnUpdate()
        {
            if (FilePath != null && File.Exists(FilePath) && File.GetLastWriteTimeUtc(FilePath) != readAt) ForceUpdate();
        }
    }
}
