/*
 * MonoBehaviour with an empty constructor and no behaviour of its own.
 */
using UnityEngine;

public class WallBuilding : MonoBehaviour {

    public WallBuilding()
    {
    }
   
}
