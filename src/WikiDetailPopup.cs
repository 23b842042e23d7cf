/*
 * Fills the wiki detail popup for a cat of the current universe with its name, sprite and coins
 * per second, and records the cat as shown in the wiki.
 */
using UnityEngine;
using UnityEngine.UI;

public class WikiDetailPopup : BasePopup
{
    [SerializeField]
    private Text catName;
    [SerializeField]
    private Image catImage;
    [SerializeField]
    private Text coinsPerSecondText;

    public void SetCat(int idCat)
    {
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
        catName.text = catInfo.Name;
        catImage.sprite = catInfo.CatSprite;
        coinsPerSecondText.text = GameHelper.FormatPrice(catInfo.CoinPerSecond, true) + "/s";
        // Opening this popup is what records the cat as seen, so the record happens on every call,
        // including repeat views.
        PlayerData.PlayerProgressData.SetCatAsShowedInWiki(idCat);
    }
}
