/*
 * Market block materializer that sets only its tag, leaving StraightWallOffset as inherited, and
 * then draws. Its decoration pass adds nothing, so the block's look comes only from the prefab
 * lookup.
 */
using UnityEngine;

public class DefMarketMaterilizer : Materializer
{
    public DefMarketMaterilizer(Block parentBlock) : base (parentBlock)
    {
        Tag = "Def";

        Draw();
    }

    public override void DrawDecore()
    {

    }

    /// <summary>
    /// Outer both-sided corners get "Block_Corner", turned 0, 90, 180 or 270 degrees about Y for
    /// BackwardLeft, BackwardRight, ForwardRight and ForwardLeft. Every other relation gets
    /// "Block_Def": vertical straights turn 90 degrees, and singletons reset to zero.
    /// </summary>
    protected override string GetPrefabName()
    {
        switch (Relation)
        {
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Block_Corner";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Block_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Block_Corner";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Block_Corner";
            case Block.RelationType.StraightHor_BothSided:
                return "Block_Def";
            case Block.RelationType.StraightVert_BothSided:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Block_Def";
            case Block.RelationType.Singleton:
                parentBlock.Rot = Vector3.zero;
                return "Block_Def";
            default:
                return "Block_Def";
        }
    }
}
