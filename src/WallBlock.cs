using UnityEngine;

/// <summary>
/// Класс, отвечающий за работу стеновых блоков
/// </summary>
public class WallBlock : Block
{
    public WallBlock(Vector3 pos, ObjectTypes type) : base(pos, type) { }

    /// <summary>
    /// Wall blocks never lay roads, even at ground level.
    /// </summary>
    public override void CreateRoadDot()
    {
       //DO NOTHING
    }
}
