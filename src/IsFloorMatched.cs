/*
 * Confirms when the last built object's Y equals the configured requiredHight.
 */
using UnityEngine;
using Singleton;

public class IsFloorMatched : ConditionContainer {

    [SerializeField] private int requiredHight;

    public override bool Confirm(params object[] parameters) {
        return Singleton<BuildController>.Instance.LastBuildedObject.Y == requiredHight;
    }

}
