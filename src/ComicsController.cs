/*
 * Shows comic pages, each a child of Parent, one at a time; OnNext moves to the following page.
 * Going past the last page marks the comics as shown, saves, and loads scene 0. Start skips
 * straight to scene 0 when the comics were already shown; otherwise it flags the first play and
 * opens page 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ComicsController : MonoBehaviour
{
    public Transform Parent;

    private int current = 0;

    private void Start()
    {
        if(PlayerData.PlayerStatisticData.IsComicsShown)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            PlayerData.PlayerStatisticData.IsFirstPlay = true;
            Show(0);
        }
    }

    private void Show(int id)
    {
        if(id >= Parent.childCount)
        {
            PlayerData.PlayerStatisticData.IsComicsShown = true;
            PlayerData.Save();
            SceneManager.LoadScene(0);
            return;
        }

        current = id;
        // Only the page at index id is left active.
        for(int index = 0; index < Parent.childCount; index++)
        {
            Parent.GetChild(index).gameObject.SetActive(index == id);
        }
    }

    public void OnNext()
    {
        Show(current + 1);
    }
}
