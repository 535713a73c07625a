/*
 * Drives the cloud plane. Visibility comes from the loaded player preferences or from
 * DisplayClouds, the texture scrolls with time in Update, and SetModelAndMaterialScale sizes and
 * centres the plane on the build grid.
 */
using UnityEngine;
using Events;
using System;

public class CloudController : MonoBehaviour
{
    public static CloudController Instance;

    Renderer cloudRenderer;
	public GameObject CloudsGO;
	public float scrollSpeed;

    private Vector2 offset;

    const float TextureScaleFactor = 0.054f;
    const int CloudBorderOffset = 25;

    const float cloudHeight = 3.75f;

	bool areCloudsEnabled;

    void Awake()
    {
        Instance = this;
        EventAggregator.PlayerDataLoaded.Subscribe(onPlayerDataLoaded);
        cloudRenderer = CloudsGO.GetComponent<Renderer>();
    }

    void onPlayerDataLoaded(object[] p)
    {
		PlayerPreferences prefs = (p [0] as PlayerData).Prefs;
		areCloudsEnabled = prefs.CloudsEnabled;

		CloudsGO.SetActive (areCloudsEnabled);

    }

	public void DisplayClouds(bool value){
		CloudsGO.SetActive (value);
		areCloudsEnabled = value;
	}

    void Update()
    {
        // The offset is derived from total time, not added frame by frame, so the scroll position
        // depends only on the clock.
        float offsetZ = Time.time * scrollSpeed;
        cloudRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, offsetZ));
    }

	/// <summary>
	/// For a 40 by 20 grid the plane is scaled to (65, 1, 45), placed at (20, 3.75, 10) and tiled
	/// 3.51 by 2.43; the centre uses integer division, so 41 gives 20.
	/// </summary>
	public void SetModelAndMaterialScale(int gridX, int gridZ)
	{
		CloudsGO.transform.localScale = new Vector3 (gridX + CloudBorderOffset, 1f, gridZ + CloudBorderOffset);
		CloudsGO.transform.position = new Vector3 (gridX / 2, cloudHeight, gridZ / 2);
        cloudRenderer.material.SetTextureScale("_MainTex", new Vector2(TextureScaleFactor * (gridX + CloudBorderOffset), TextureScaleFactor * (gridZ + CloudBorderOffset)));
	}

    void OnDestroy()
    {
        EventAggregator.PlayerDataLoaded.Unsubscribe(onPlayerDataLoaded);
    }
}
