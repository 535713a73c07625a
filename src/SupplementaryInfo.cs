/*
 * Keeps environment objects in a three-dimensional grid sized from the current city's GridSize.
 * Each cell can hold an EnvironmentAsset, which wraps a GameObject, its grid positions and its
 * renderer. Reads outside the grid return null, and writes outside it log an error and change
 * nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EnvironmentAssets
{
    public EnvironmentAsset[, ,] internalArray;

    IntVector3 range;

    public EnvironmentAssets()
    {
        var size = World.CurrentCity.GridSize;

        // The casts truncate fractional sizes; for example, 10.7 becomes 10.
        range = new IntVector3((int)size.x, (int)size.y, (int)size.z);

        internalArray = new EnvironmentAsset[range.X, range.Y, range.Z];
    }
    public EnvironmentAsset this[int x, int y, int z]
    {
        get
        {
            if (isOutOfRange(x, y, z)) { return null; }

            if (internalArray[x, y, z] != null)
            {
                return internalArray[x, y, z];
            }
            else return null;
        }
        set 
        {
            if (isOutOfRange(x, y, z))
            {
                Debug.LogError("is out of EnvAssets range ");
                return; 
            }
            internalArray[x, y, z] = value; 
        }
    }

    private bool isOutOfRange(int x, int y, int z)
    {
        // Valid indexes run from 0 to one less than each size.
        if (x >= range.X || y >= range.Y || z >= range.Z || x < 0 || y < 0 || z < 0)
        {
            return true;
        }
        return false;
    }

    private void outOfRangeException(int x, int y, int z)
    {
        if (isOutOfRange(x, y, z))
        {
            throw new Exception("Current indexers are OutOfRange: " + x + "," + y + "," + z);
        }
    }
}


public class EnvironmentAsset
{
    public List<IntVector3> Positions;
    public GameObject gameObject;

    string gameObjectName;

    Renderer renderer;

    /// <summary>
    /// Leaves Positions, gameObject and renderer null, so Display needs the GameObject constructor.
    /// </summary>
    public EnvironmentAsset(){}

    public EnvironmentAsset(GameObject gameObject)
    {
        Positions = new List<IntVector3>();

        this.gameObject = gameObject;
        gameObjectName = gameObject.name;
        renderer = gameObject.GetComponent<Renderer>();
    }

    public void Display(bool value)
    {
        // Only the renderer is toggled; the GameObject stays active.
        renderer.enabled = value;
    }
}
