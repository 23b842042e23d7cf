using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene's start: the comic is shown once, then every start goes straight to the game.
/// </summary>
public class LoadingSceneScript : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene(PlayerData.PlayerStatisticData.IsComicsShown ? "Game" : "Comics");
    }
}
