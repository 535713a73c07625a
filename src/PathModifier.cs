/*
 * Adjusts the drag hint to the condition component on the same object. A market-block condition
 * moves the camera to a free build position. A floor condition moves every End point of the path
 * to the screen spot one unit above the last built block. AlwaysTrue, or no matching condition,
 * changes nothing.
 */
using UnityEngine;
using Singleton;

public class PathModifier : MonoBehaviour {

    public PathModifier() {

    }

    public void ModifyPath(Transform path) {
        ConditionContainer conditionContainer = GetComponent<ConditionContainer>();



        if (conditionContainer is AlwaysTrue) {
            return;
        }

        if (conditionContainer is IsAMarketBlock) {
            CameraController.Instance.MoveCameraToTarget(Singleton<BuildController>.Instance.GetFreePosition());
        }

        if (conditionContainer is IsFloorMatched) {
            var blockPos = Singleton<BuildController>.Instance.LastBuildedObject.Pos + Vector3.up;
            var pos = Singleton<UiModel>.Instance.GetScreenPosition(blockPos);
            var points = path.GetComponentsInChildren<Transform>(true);
            foreach (var point in points) {
                if (point.name == "End") {
                    point.localPosition = pos;
                }
            }
        }
    }

}
