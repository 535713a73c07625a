/*
 * Helpers that place pooled objects, search a transform hierarchy by name and parent one object
 * under another.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Util
{

    private const float timestep = 1.0f;// in milliseconds

    private static float currenttimestep = 1.0f; //miliseconds
    public static GameObject instantiate(string path, Vector3 pos, Vector3 rot)
    {
        // Takes an object from PoolController by path; when it is null, the path is logged.
        var go = PoolController.Instance.GetObject(path);
        if (go == null)
        {
            Debug.Log(path);
        }
        var col = go.GetComponent<BoxCollider>();

        go.transform.position = pos;
        // rot is read as Euler angles in degrees.
        go.transform.rotation = Quaternion.Euler(rot);
        return go;
    }

    public static Transform FindDeepChild(this Transform aParent, string aName)
    {
        // Find checks the direct children first, then each child is searched recursively, depth
        // first; the first match wins.
        var result = aParent.Find(aName);
        if (result != null)
            return result;

        foreach (Transform child in aParent)
        {
            result = child.FindDeepChild(aName);
            if (result != null)
                return result;
        }

        return null;
    }

    public static void SetParentGO(GameObject child, GameObject parent)
    {
        // The child goes under the parent's first child when the parent has children, otherwise
        // under the parent itself; setting parent this way keeps the world position.
        if (parent.transform.childCount == 0)
        {
            child.transform.parent = parent.transform;
        }
        else
        {
            child.transform.parent = parent.transform.GetChild(0);
        }
    }
}
