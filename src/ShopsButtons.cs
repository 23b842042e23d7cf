using System;
using UnityEngine;

public class ShopsButtons : MonoBehaviour
{
    [SerializeField]
    private GameObject catShopAttention;

    /// <summary>
    /// The cat shop button calls attention while a cat available in the shop has not been shown there.
    /// </summary>
    public void RefreshAttentions()
    {
        catShopAttention.SetActive(Array.IndexOf(PlayerData.PlayerProgressData.GetArrayStatesOfShowingCatsInStore(), false) >= 0);
    }
}
