/*
 * Debug block materializer: it sets no wall offset and sets its tag, then draws. It overrides the
 * decoration and block-object passes with empty bodies, so neither adds anything. Its prefab
 * lookup always yields "Block_Def", so the switch matters only for the rotation it writes to the
 * parent block.
 */
using UnityEngine;

public class DebugMaterializer : Materializer
{
    public DebugMaterializer (Block parentBlock) : base (parentBlock)
    {
        StraightWallOffset = 0f;
        Tag = "Debug";

        Draw ();
    }

    public override void DrawDecore()
    {
        
    }

    public override void DrawBlockGO()
    {
        
    }

    /// <summary>
    /// Outer both-sided corners turn 0, 90, 180 or 270 degrees about Y. StraightHor_BothSided and
    /// unlisted relations keep the block's current rotation.
    /// </summary>
    protected override string GetPrefabName()
    {
        switch (Relation)
        {
            case Block.RelationType.Corner_Outer_BothSided_BackwardLeft:
                parentBlock.Rot = Vector3.zero;
                return "Block_Def";
            case Block.RelationType.Corner_Outer_BothSided_BackwardRight:
                parentBlock.Rot = new Vector3(0, 90, 0);
                return "Block_Def";
            case Block.RelationType.Corner_Outer_BothSided_ForwardRight:
                parentBlock.Rot = new Vector3(0, 180, 0);
                return "Block_Def";
            case Block.RelationType.Corner_Outer_BothSided_ForwardLeft:
                parentBlock.Rot = new Vector3(0, 270, 0);
                return "Block_Def";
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
