/*
 * Serializable record of a building's type, currency and block positions, with an empty position
 * list to start.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuildingData
{

    public ObjectTypes Type;
    public Currency Currency;

    public List<Vector3> BlockPositions;

    public BuildingData(Currency curr, ObjectTypes type)
    {
     
        BlockPositions = new List<Vector3>();
        Currency = curr;
        Type = type;
    }
    
}
