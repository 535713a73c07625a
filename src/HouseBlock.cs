using UnityEngine;

/// <summary>
/// Класс, отвечающий за поведение домовых блоков
/// </summary>
public class HouseBlock : Block
{
    /// <summary>
    /// Uses Block's behaviour unchanged.
    /// </summary>
    public HouseBlock(Vector3 pos, ObjectTypes type) : base(pos, type) { }
}
