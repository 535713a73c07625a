/*
 * Unity component that stores a block relation, set through Initialize.
 */
using UnityEngine;

public class DebugRelationIDAssigner : MonoBehaviour
{
    public Block.RelationType Relation;

    public void Initialize(Block.RelationType relation)
    {
        Relation = relation;
    }
}
