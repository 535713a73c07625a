/*
 * Exposes inspector-editable int and float debug values through a static instance that is set in
 * Awake.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DebugField
{
    public string Name;
}

public class DebugInspector : MonoBehaviour
{
    public static DebugInspector Instance;

    public IntField Int;
    public FloatField Float;

    private void Awake()
    {
        Instance = this;
    }

    public static int GetInt(string name)
    {
        // Every name reads the same int field; the name only overwrites that field's Name label.
        Instance.Int.Name = name;
        return Instance.Int.Field;
    }

}

[System.Serializable]
public class IntField : DebugField
{
    public Int32 Field;
}


[System.Serializable]
public class FloatField : DebugField
{
    public float Field;
}
