/*
 * Shows or hides the glare object; repeated calls leave the same state.
 */
using UnityEngine;

public class DiamondPanelGlare : MonoBehaviour
{
    [SerializeField]
    private GameObject glare;

    public void StartGlaring()
    {
        glare.SetActive(true);
    }

    public void StopGlaring()
    {
        glare.SetActive(false);
    }
}
