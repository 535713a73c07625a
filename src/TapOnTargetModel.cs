/*
 * Step data for the UI tap step: arrow placement, the target, and objects whose tap fails the
 * step.
 */
using UnityEngine;

public class TapOnTargetModel : StepModel
{
    public Vector3 ArrowPos;
    public Vector3 ArrowRot;
    public GameObject TargetGO;
    public GameObject[] FailTargetGOs;
    [HideInInspector]public bool IgnoreCity;
}
