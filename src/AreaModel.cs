/*
 * Serializable state of one city area: entrance position, id, price, lock state and timer values.
 * It also holds runtime-only links to its city and scene objects, which are not saved. Positions
 * loads the area's grid cells on first access and then keeps them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AreaModel : ITimedObject
{
	public Vector3 EntrancePosition;

    public TimeState TimeState
    {
        get { return timeState; }
        set { timeState = value; }
    }

    public float Duration
    {
        get { return duration; }
        set { duration = value; }
    }

    public float CurrentTime
    {
        get { return currentTime; }
        set { currentTime = value; }
    }

    public List<IntVector2> Positions
    {
        get
        {
            if (positions == null)
            {
                Debug.Log(City);
                Debug.Log("PermanentData/Cities/" + City.Name + "/Area" + City.ID.ToString() + Id.ToString());
                // City must already be set. For city X with ID 1 and area Id 2, this reads
                // PermanentData/Cities/X/Area12, the file AreaRegionSaver writes.
                TextAsset textAsset = Resources.Load<TextAsset>("PermanentData/Cities/" + City.Name + "/Area" + City.ID.ToString() + Id.ToString());
                positions = JsonUtility.FromJson<AreaPositionsData>(textAsset.text).Positions;
            }
            return positions;
        }
    }

    [SerializeField]
    private TimeState timeState;
    [SerializeField]
    private float duration;
    [SerializeField]
    private float currentTime;

    public int Id;
    public int Price;

    [NonSerialized]
    [HideInInspector]
    public List<EnvironmentAsset> EnvironmentAssets;
    [NonSerialized]
    [HideInInspector]
    public GameObject GroundGO;
    [NonSerialized]
    [HideInInspector]
    public GameObject EntranceWall;
    [NonSerialized]
    [HideInInspector]
    public City City;

    private List<IntVector2> positions;
}
