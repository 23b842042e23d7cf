/*
 * Shows the Count of the store item found by the given name key.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeDiamondGoodsPopup : BasePopup
{
    [SerializeField]
    private Text countText;

    public void SetGoods(string id)
    {
        countText.text = StoreItems.GetByNameKey(id).Count.ToString();
    }
}
