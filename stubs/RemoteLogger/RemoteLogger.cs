// Stand-in for the RemoteLogger plugin: there is no log server here, so it keeps the on/off state and logs it.
using UnityEngine;

public static class RemoteLogger
{
    public static bool Enabled { get; private set; }
    public static void Enable() { Enabled = true; Debug.Log("RemoteLogger enabled (no server here)"); }
    public static void Disable() { Enabled = false; Debug.Log("RemoteLogger disabled"); }
}
