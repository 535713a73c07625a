/*
 * Combines the child meshes of a root object into new GameObjects that carry a MeshFilter and a
 * MeshRenderer. BatchOld builds one mesh. The private Batch splits the children into packs capped
 * by vertex count and builds one object per pack through batch and Combine. The public Batch wraps
 * it, moving the source to the origin, restoring it afterwards and reparenting the chunks. Combine
 * bakes each filter's localToWorldMatrix into the vertices, which is why callers zero the root
 * position first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class MeshTools
{

    private const int SubVertexLimit = 10000;
    // rootGo - must have empty transform props
    public static GameObject BatchOld(GameObject rootGo, bool destroyOriginal = false)
    {
        var rootPosition = rootGo.transform.position;
        // A childless root is returned itself, before its position is touched.
        if (rootGo.transform.childCount == 0) return rootGo;
        // At the origin, the baked world matrices are relative to the root. Example: a child at
        // local (1,0,0) bakes to x = 1, and placing the new object at a root position of (5,0,0)
        // puts it at world x = 6 as before.
        rootGo.transform.position = Vector3.zero;

        Material material = null;
        // The first renderer found supplies the material for the whole combined mesh. If there is
        // none, the error is logged and the material stays null.
        Renderer rr = rootGo.GetComponentInChildren<Renderer>();
        if (rr != null)
        {
            material = rr.sharedMaterial;
        }
        else
        {
            Debug.LogError("Missing Renderer exception in " + rootGo.name + "GO");
        }

        var newGo = new GameObject(
            rootGo.name,
            typeof(MeshFilter),
            typeof(MeshRenderer)
        );
        MeshFilter newMeshFilter = newGo.GetComponent<MeshFilter>();
        newGo.GetComponent<Renderer>().sharedMaterial = material;
        
        // GetComponentsInChildren also returns a MeshFilter on the root itself, if it has one.
        MeshFilter[] meshFilters = rootGo.GetComponentsInChildren<MeshFilter>();
        newMeshFilter.mesh = MeshTools.Combine(new List<MeshFilter>(meshFilters));

        if (destroyOriginal)
        {
            Object.DestroyImmediate(rootGo);
        }
        else
        {
            rootGo.transform.position = rootPosition;
        }

        newGo.transform.position = rootPosition; // fix to current position

        return newGo;
    }


    public static Mesh Combine(List<MeshFilter> meshFilters)
    {
        CombineInstance[] combine = new CombineInstance[meshFilters.Count];

        for (var i = 0; i < meshFilters.Count; i++)
        {
            // Only submesh 0 of each source mesh is taken.
            combine[i].subMeshIndex = 0;
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
        }

        Mesh newMesh = new Mesh();
        // A new Mesh uses 16-bit indices by default, which caps it at 65535 vertices; the
        // vertex-count split in Batch keeps each pack within that.
        newMesh.CombineMeshes(combine);
        return newMesh;
    }

    static GameObject batch(List<MeshFilter> meshFilters, Material mat = null)
    {
        var newGo = new GameObject(
            "CombinedChunk",
            typeof(MeshFilter),
            typeof(MeshRenderer)
        );
        MeshFilter meshFilter = newGo.GetComponent<MeshFilter>();

        // With no material given, the renderer's material is left unassigned.
        if (mat != null)
        {
            MeshRenderer renderer = newGo.GetComponent<MeshRenderer>();
            renderer.sharedMaterial = mat;
        }

        meshFilter.mesh = Combine(meshFilters);

        return newGo;
    }

    static GameObject[] Batch(GameObject rootGo, bool destroyOriginal = false)
    {

        // Wraps a childless root in a one-element array so callers always get an array.
        if (rootGo.transform.childCount == 0) return new GameObject[] { rootGo };

        Material material = null;
        MeshRenderer rr = rootGo.GetComponentInChildren<MeshRenderer>();
        if (rr != null)
        {
            material = rr.sharedMaterial;
        }
        else
        {
            Debug.LogError("Missing Renderer exception in " + rootGo.name + "GO");
        }

        MeshFilter[] meshFilters = rootGo.GetComponentsInChildren<MeshFilter>();

        int subVertexCounter = 0;

        List<MeshFilter> subPack = new List<MeshFilter>();
        List<GameObject> output = new List<GameObject>();
        for (int i = 0; i < meshFilters.Length; i++)
        {
            // Filters without a mesh are skipped and add nothing to the count.
            if (meshFilters[i].sharedMesh == null) continue;
            subVertexCounter += meshFilters[i].sharedMesh.vertexCount;

            // The mesh that would overflow the pack closes it and starts the next one.
            if (subVertexCounter > 65535)
            {
                output.Add(batch(subPack, material));
                // Example with packs of 40000, 30000 and 20000 vertices: the second mesh brings
                // the count to 70000, so the first mesh is emitted alone and the counter restarts
                // at 30000. The third mesh joins the second in the final pack.
                subVertexCounter = meshFilters[i].sharedMesh.vertexCount;
                subPack.Clear();
            }
            subPack.Add(meshFilters[i]);
        }

        // The last open pack is emitted after the loop.
        output.Add(batch(subPack, material));

        if (destroyOriginal)
        {
            Object.DestroyImmediate(rootGo);
        }

        return output.ToArray();

    }

    public static GameObject[] Batch(GameObject fromGO, GameObject toGO)
    {
        var fromPosition = fromGO.transform.position;
        fromGO.transform.position = Vector3.zero;
        // Runs the private overload without destroying the source, so the source can be moved back
        // afterwards.
        var output = Batch(fromGO);
        for (int i = 0; i < output.Length; i++)
        {
            // With worldPositionStays false each chunk keeps its local transform, so it sits
            // relative to toGO as its vertices were relative to fromGO.
            output[i].transform.SetParent(toGO.transform, false);
        }
        fromGO.transform.position = fromPosition;
        return output;
    }
}
