using UnityEngine;
using UnityEngine.UI;

public class NoRoomPopup : BasePopup
{
    [SerializeField]
    private Text regionText;

    /// <summary>
    /// Names the region the cat lives in, which is full.
    /// </summary>
    public void SetCatId(int idCat)
    {
        int idRegion = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).IdRegion;
        regionText.text = "No room in region " + (idRegion + 1);
    }
}
