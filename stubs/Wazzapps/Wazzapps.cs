// Stand-in for the Wazzapps rewarded-video plug-in (host for the game's scripts; not the plug-in's code).
using System;
using UnityEngine;

namespace Wazzapps
{
    public static class WazzappsLocator
    {
        static readonly WazzappsPlugin plugin = new WazzappsPlugin();
        public static WazzappsPlugin getPlugin() => plugin;
    }

    public class WazzappsPlugin
    {
        // The stand-in's video is always watched to the end.
        public void ShowRewardedVideoAd(Action onReward, Action onFail)
        {
            Debug.Log("Wazzapps: rewarded video watched");
            onReward();
        }
    }
}
