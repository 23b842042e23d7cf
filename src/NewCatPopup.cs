/*
 * Fills the new-cat popup with the name and sprite that the cat database gives for this cat id in
 * the player's current universe.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCatPopup : BasePopup
{
    [SerializeField]
    private Text catName;
    [SerializeField]
    private Image catImage;

    public void SetCatInfo(int idCat)
    {
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
        catName.text = catInfo.Name;
        catImage.sprite = catInfo.CatSprite;
    }
}
