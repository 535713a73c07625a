// Stand-in for the LeanTween tweening library: moveLocal glides a GameObject's localPosition to a target, stepped each frame by a hidden behaviour.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal Transform target;
    internal Vector3 from, to;
    internal float time, passed;

    // Stops the tween where it is.
    public LTDescr reset() { LeanTween.running.Remove(this); return this; }

    internal bool Step(float dt)
    {
        if (target == null) return true;
        passed += dt;
        float k = time <= 0 ? 1 : Mathf.Min(1, passed / time);
        target.localPosition = Vector3.Lerp(from, to, k);
        return k >= 1;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> running = new List<LTDescr>();
    static LeanTweenDriver driver;

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        var d = new LTDescr { target = go.transform, from = go.transform.localPosition, to = to, time = time };
        running.Add(d);
        if (driver == null) driver = new GameObject("LeanTween").AddComponent<LeanTweenDriver>();
        return d;
    }

    internal static void Step(float dt)
    {
        foreach (var d in running.ToArray()) if (d.Step(dt)) running.Remove(d);
    }
}

class LeanTweenDriver : MonoBehaviour
{
    void Awake() => DontDestroyOnLoad(gameObject);
    void Update() => LeanTween.Step(Time.deltaTime);
}
