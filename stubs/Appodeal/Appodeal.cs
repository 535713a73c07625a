// Stand-in for the Appodeal ads SDK: no ad network is reachable here, so nothing loads, and a shown video ends, only where a test says so.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;
        static int initialized;
        static bool loaded, showing;
        static IRewardedVideoAdListener listener;

        public static void initialize(string appKey, int adTypes)
        {
            initialized |= adTypes;
            Debug.Log("Appodeal: initialize " + appKey + " types " + adTypes + "; no ad network reachable");
        }
        public static void setTesting(bool test) { }
        public static void disableWriteExternalStoragePermissionCheck() { }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener l) => listener = l;
        public static bool isLoaded(int adTypes) => loaded && (initialized & adTypes) != 0;

        // Test hook: plays the network having (or no longer having) a rewarded video ready.
        public static void SetLoadedForTest(bool value)
        {
            loaded = value;
            if (value && (initialized & REWARDED_VIDEO) != 0) listener?.onRewardedVideoLoaded();
        }

        // Shows the loaded video, which is then no longer loaded; it plays until a test ends it.
        public static bool show(int adTypes, string placement)
        {
            if (!isLoaded(adTypes)) return false;
            loaded = false;
            showing = true;
            Debug.Log("Appodeal: show " + placement);
            listener?.onRewardedVideoShown();
            return true;
        }

        // Test hook: plays the player watching the shown video to its end, then closing it.
        public static void FinishForTest()
        {
            if (!showing) return;
            showing = false;
            listener?.onRewardedVideoFinished(0, "");
            listener?.onRewardedVideoClosed(true);
        }
    }
}
