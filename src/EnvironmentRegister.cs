/*
 * Indexes the environment assets of a freshly instantiated level into a 3D grid of occupied cells,
 * merges static meshes, and hands per-area assets and entrance walls to EnvironmentController.
 * OnLevelInitialized must run after the environment prefab exists, because every step finds its
 * scene roots by name with GameObject.Find. The grid is kept in the public field, so other code
 * and the debug helpers can ask which asset occupies a cell.
 */
using System.Collections.Generic;
using UnityEngine;
using Singleton;

public class EnvironmentRegister : Singleton<EnvironmentRegister>
{
    public EnvironmentAssets environmentAssets;

    public void OnLevelInitialized()
    {
        registerEnvironmentAssets();
        batchStaticAssets();
        AddEntranceWallsToAreas();
    }

    private void registerEnvironmentAssets()
    {
        environmentAssets = new EnvironmentAssets();

        GameObject dynamicAssets = GameObject.Find("DynamicAssets");

        foreach(Transform area in dynamicAssets.transform)
        {
            bool outsideInitialArea = area.name != "InitialArea";
            List<EnvironmentAsset> areaAssets = new List<EnvironmentAsset>();

            // Children are copied into a list first, because batching parents a new object under
            // the area, which would otherwise change the collection being iterated.
            List<Transform> assetTransforms = new List<Transform>();

            foreach (Transform assetTransform in area)
            {
                assetTransforms.Add(assetTransform);
            }
            foreach (Transform assetTransform in assetTransforms) {

		GameObject unityGO;
		// An asset with children is merged into one object by MeshTools.BatchOld, and that object
		// is used from here on; a childless asset is used as is.
		if(assetTransform.childCount>0)
		{
		unityGO = MeshTools.BatchOld(assetTransform.gameObject,true);
                unityGO.transform.SetParent(area.transform);
		}
		else
		{
		unityGO = assetTransform.gameObject;
		}
                EnvironmentAsset environmentAsset = new EnvironmentAsset(unityGO);

                // Assets under InitialArea still fill the grid but are never handed to an area
                // model.
                if (outsideInitialArea)
                {
                    areaAssets.Add(environmentAsset);
                }
            
                Mesh mesh = unityGO.GetComponent<MeshFilter>().mesh;
                Vector3 assetPos = unityGO.transform.position;
                IntVector3 previousPosition = null;
                // Each vertex is moved into world space by adding only the asset position,
                // ignoring rotation and scale, then rounded to a whole cell. For example, a vertex
                // at 0.4,-0.2,2.6 on an asset at 3,0,1 rounds to 3,0,4, and the y of 0 is lifted
                // to 1, giving cell 3,1,4.
                foreach (Vector3 vertex in mesh.vertices)
                {
                    int x = (int)Mathf.Round(vertex.x + assetPos.x);
                    int y = (int)Mathf.Round(vertex.y + assetPos.y);
                    int z = (int)Mathf.Round(vertex.z + assetPos.z);
                    if (y == 0)
                    {
                        y = 1;
                    }
                    IntVector3 vertexPos = new IntVector3(x,y,z);
                    // A cell already owned by an asset is left as it is, so the first asset to
                    // reach a cell keeps it.
                    if (environmentAssets[x, y, z] == null && vertexPos !=  previousPosition)
                    {
                        environmentAssets[x, y, z] = environmentAsset;
                        environmentAsset.Positions.Add(vertexPos);
                    }
                    previousPosition = new IntVector3(x, y, z);
                }
            }

            if (outsideInitialArea)
            {
                EnvironmentController.Instance.AddAssetsToArea(area.name,areaAssets);
            }
        }
    }

    private void batchStaticAssets()
    {
        GameObject staticAssets = GameObject.Find("StaticAssets");

        foreach (Transform area in staticAssets.transform)
        {
	    // Each static area that has children is merged into one object placed directly under
	    // StaticAssets.
	    if(area.childCount>0)
	    {
                GameObject batchedArea = MeshTools.BatchOld(area.gameObject,true);
                batchedArea.transform.SetParent(staticAssets.transform);
	    }
        }
    }

    private void AddEntranceWallsToAreas()
    {
        GameObject staticAssets = GameObject.Find("StaticAssets");

        foreach (Transform area in staticAssets.transform)
        {
            // Common is skipped. Every other static area takes the entrance colliders whose name
            // equals its own, and is then registered as that area's entrance wall.
            if(area.name != "Common")
            {
                addToArea(area);

                Transform walls = GameObject.Find("AreaEntranceColliders").transform;

                foreach (Transform wall in walls)
                {
                    if (wall.name == area.name)
                    {
                        wall.SetParent(area);
                    }
                }

                EnvironmentController.Instance.AddEntranceGOToArea(area.gameObject);
            }
        }
    }

    private void addToArea(Transform transform)
    {

    }

    private void DebugWithCubes()
    {
        for (int x = 0; x < World.CurrentCity.GridSize.x; x++)
        {
            for (int y = 0; y < World.CurrentCity.GridSize.y; y++)
            {
                for (int z = 0; z < World.CurrentCity.GridSize.z; z++)
                {
                    if (environmentAssets[x, y, z] != null)
                    {
                        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        go.transform.position = new Vector3(x, y, z);
                        go.name = environmentAssets[x, y, z].gameObject.name;
                    }
                }
            }
        }
    }

    private void DebugAssets()
    {
        bool allAssetsExist = true;
        foreach (EnvironmentAsset envAsset in environmentAssets.internalArray) {
            if (envAsset != null && envAsset.gameObject == null)
            {
                allAssetsExist = false;
            }
        }

        if (allAssetsExist)
        {
            Debug.Log("Every Asset is exist");
        }
        
    }


}
