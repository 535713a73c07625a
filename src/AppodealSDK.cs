/*
 * At Start, initializes Appodeal for rewarded video with the dev key in debug builds and the
 * production key otherwise, and keeps this object across scene loads.
 */
using AppodealAds.Unity.Api;
using UnityEngine;

public class AppodealSDK : MonoBehaviour
{
    [SerializeField]
    private string productionKey;
    [SerializeField]
    private string devKey;

    private void Start()
    {
        var key = !Debug.isDebugBuild ? productionKey : devKey;
        Appodeal.disableWriteExternalStoragePermissionCheck();
        Appodeal.setTesting(false);
        Appodeal.initialize(key, Appodeal.REWARDED_VIDEO);
        DontDestroyOnLoad(this);
    }
}
