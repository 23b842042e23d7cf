/*
 * Applies startup quality and device settings when PlayerData.Init returns true, otherwise
 * refreshes graphics settings, and in both cases sets the tween capacity.
 */
using UnityEngine;
using DG.Tweening;
using Dordevel;

public static class InitGameScript  
{
    public static void Init()
    {
        if (PlayerData.Init())
        {
            QualitySettings.softVegetation = false;
            QualitySettings.pixelLightCount = 0;
            QualitySettings.realtimeReflectionProbes = false;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
            // -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming.
            Screen.sleepTimeout = -1;
            PlayerData.Root = RootChecker.IsRootedDevice();

            TimeController.Init();

            PlayerData.PlayerTimersDataWrapper.FixDoubleTimers();
        }
        else
        {
            GraphicSettings.HardCallRefreshGraphicSettingsEvent();
        }
         // Reserves capacity for 500 tweens and 125 sequences.
         DOTween.SetTweensCapacity(500, 125);
    }
}
