/*
 * Step data for the 3D tap step. ObjectType picks which target TapOn3DTargetController resolves.
 */
using UnityEngine;

public class TapOn3DTargetModel : StepModel
{
    public ObjectTypes ObjectType;

    public enum ObjectTypes
    {
        MarketDashboardButton = 0,
        Singleton=1,
        Area = 2
    }

}
