/*
 * Groups an area's controller, model and view; only the model is serialized.
 */
using UnityEngine;

[System.Serializable]
public class AreaElement
{
    [System.NonSerialized]
    public AreaController Controller;
    public AreaModel Model;
    [System.NonSerialized]
    public AreaView View;
}
