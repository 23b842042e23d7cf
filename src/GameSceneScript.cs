using UnityEngine;

/// <summary>
/// The Game scene's start. Its Awake runs first in the scene, so both controllers are ready before any Start.
/// </summary>
public class GameSceneScript : MonoBehaviour
{
    [SerializeField]
    private GuiController guiController;
    [SerializeField]
    private GameController gameController;

    private void Awake()
    {
        guiController.Init();
        gameController.Init();
    }
}
