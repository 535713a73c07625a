/*
 * Instantiates a city's ground and environment prefabs from Resources under the serialized roots,
 * and switches an area between a locked and an unlocked look. Resource paths are built from the
 * city name, so each city needs prefabs named with its name plus Ground and Environment.
 * ShowGround also reports each ground area except the initial one to EnvironmentController, which
 * must already know the current city's areas.
 */
using UnityEngine;

public class EnvironmentView : MonoBehaviour {

	[SerializeField]
	private GameObject groundRoot;
	[SerializeField]
	private GameObject AssetsRoot;

	private GameObject environmentPrefab;
    private GameObject groundPrefab;

    [SerializeField]
    private Material unlockedGroundMaterial;

    [SerializeField]
    private Material lockedGroundMaterial;

    [SerializeField]
    private Material unlockedAssetsMaterial;
    
    [SerializeField]
    private Material lockedAssetsMaterial;

    [SerializeField]
    private Material unlockedDecalsMaterial;

    [SerializeField]
    private Material lockedDecalsMaterial;

    [SerializeField]
    private GameObject inputAggregatorGO;

    void Awake()
    {
        displayGroundCollider();
    }

    private void displayGroundCollider()
    {
        inputAggregatorGO.SetActive(true);
    }

	public void ShowGround (City city) {
		groundPrefab = (GameObject)GameObject.Instantiate(
			Resources.Load("Prefabs/EnvironmentPrefabs/GroundAreas/" + city.Name + "Ground", typeof(GameObject)),
			new Vector3(0,0.4f,0),
			Quaternion.identity,
			groundRoot.transform);

        foreach (Transform child in groundPrefab.transform)
        {
            GameObject groundAreaGO = child.gameObject;

            // Each ground area's first child is treated as the walkable mesh and gets the Ground
            // tag and layer; the initial area is tagged too but is not registered.
            GameObject groundGO = groundAreaGO.transform.GetChild(0).gameObject;
            groundGO.tag = "Ground";
            groundGO.layer = LayerMask.NameToLayer("Ground");
            if (groundAreaGO.name == "Ground_InitialArea")
            {
                continue;
            }

            EnvironmentController.Instance.AddGroundToArea(groundAreaGO);
        }
    }

    public void SetAreaActive(AreaModel areaModel, bool value)
    {
        Material assetsMaterial, groundMaterial, decalsMaterial;

        if (value)
        {
            assetsMaterial = unlockedAssetsMaterial;
            groundMaterial = unlockedGroundMaterial;
            decalsMaterial = unlockedDecalsMaterial;
        }
        else
        {
            assetsMaterial = lockedAssetsMaterial;
            groundMaterial = lockedGroundMaterial;
            decalsMaterial = lockedDecalsMaterial;
        }

        // The entrance wall is shown while the area is locked and hidden once it is unlocked.
        areaModel.EntranceWall.SetActive(!value);
        areaModel.GroundGO.GetComponent<MeshRenderer>().sharedMaterial = groundMaterial;
        foreach(EnvironmentAsset asset in areaModel.EnvironmentAssets)
        {
            Material meshMaterial = (asset.gameObject.GetComponent<MeshRenderer>().sharedMaterial);
            // An asset using either of the assets materials gets the assets material for the new
            // state; any other material is treated as a decal and swapped to the decals material.
            if(meshMaterial == unlockedAssetsMaterial || meshMaterial == lockedAssetsMaterial)
            {
                asset.gameObject.GetComponent<MeshRenderer>().sharedMaterial = assetsMaterial;
            }
            else
            {
                asset.gameObject.GetComponent<MeshRenderer>().sharedMaterial = decalsMaterial;
            }
            
        }
    }

	public void ShowEnvironmentAssets(City city){
		environmentPrefab = (GameObject)GameObject.Instantiate(
			Resources.Load("Prefabs/EnvironmentPrefabs/"+ city.Name + "Environment", typeof(GameObject)),
			Vector3.zero,
			Quaternion.identity,
			AssetsRoot.transform);
		environmentPrefab.name = "LevelEnvironment";
	}


	public void ClearGround(){
		Destroy (groundPrefab);
	}

	public void ClearEnvironmentAssets(){
		// Removed at once, unlike the ground, which Destroy removes at the end of the frame.
		DestroyImmediate (environmentPrefab);
	}
}
