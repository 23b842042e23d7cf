/*
 * Starts the app in the first scene: Awake sets up logging, game settings and the ad plugin, then
 * Start sets up sound and music and begins loading the Loading scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Dordevel;

public class InitSceneScript : MonoBehaviour
{
	void Awake ()
    {
        IosLogger.Init();
        
        InitGameScript.Init();
        DordevelLocator.getPlugin().Init();

        // AdsBehaviour is added to the plugin's own GameObject and initialised with 120.
        DordevelLocator.getPlugin().GetGameObject().AddComponent<AdsBehaviour>().Init(120);
        DordevelLocator.getPlugin().HideBanner();
    }

    private void Start()
    {
        SoundController.Init();
        MainMusicController.Init();
        // Any stored music volume other than 0 or 0.3 is forced to 0.3, so music is either off or
        // at 0.3.
        if (PlayerData.MusicVolume != 0 && PlayerData.MusicVolume != 0.3f) PlayerData.MusicVolume = 0.3f;
        MainMusicController.Volume = PlayerData.MusicVolume;

        SceneManager.LoadSceneAsync("Loading");
        
        StoreController.Instance.Init();
    }

}
