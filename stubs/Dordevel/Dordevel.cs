// Stand-in for the Dordevel ads plug-in (host for the game's scripts; not the plug-in's code). It only logs.
using UnityEngine;

namespace Dordevel
{
    public static class DordevelLocator
    {
        static readonly DordevelPlugin plugin = new DordevelPlugin();
        public static DordevelPlugin getPlugin() => plugin;
    }

    public class DordevelPlugin
    {
        GameObject gameObject;

        // No network here: once initialised, the interstitial counts as loaded.
        public bool IsInterstitialLoaded { get; private set; }

        public void Init()
        {
            IsInterstitialLoaded = true;
            Debug.Log("Dordevel: Init");
        }

        public GameObject GetGameObject()
        {
            if (gameObject == null)
            {
                gameObject = new GameObject("DordevelPlugin");
                Object.DontDestroyOnLoad(gameObject);
            }
            return gameObject;
        }

        public void HideBanner() => Debug.Log("Dordevel: HideBanner");
        public void ShowInterstitial() => Debug.Log("Dordevel: ShowInterstitial");
    }

    public static class RootChecker
    {
        public static bool IsRootedDevice() => false;
    }

    public static class IosLogger
    {
        public static void Init() => Debug.Log("Dordevel: IosLogger.Init");
    }
}
