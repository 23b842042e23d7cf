/*
 * Creates popup windows from prefabs chosen by popup type, and destroys them when they report
 * being closed. OpenPopup looks up the prefab assigned in the inspector, instantiates it under
 * popupsParent, subscribes to its ClosedEvent and initialises it. When the popup raises that
 * event, its Dispose runs and then its GameObject is destroyed. Each call creates a new instance,
 * so opening the same type twice gives two separate popups.
 */
using UnityEngine.UI;
using UnityEngine;

public class GuiPopupController : MonoBehaviour
{
    [SerializeField]
    private RectTransform popupsParent;
    
    [SerializeField]
    private GameObject lockRegionPopupPrefab;
    [SerializeField]
    private GameObject magnetPopupPrefab;
    [SerializeField]
    private GameObject noCoinsPopupPrefab;
    [SerializeField]
    private GameObject noDiamondsPopupPrefab;
    [SerializeField]
    private GameObject newCatPopupPrefab;
    [SerializeField]
    private GameObject failRestartGamePopupPrefab;
    [SerializeField]
    private GameObject successRestartGamePopupPrefab;
    [SerializeField]
    private GameObject settingsPopupPrefab;
    [SerializeField]
    private GameObject rateUsPopupPrefab;
    [SerializeField]
    private GameObject doubleCoinsPopupPrefab;
    [SerializeField]
    private GameObject wikiPopupPrefab;
    [SerializeField]
    private GameObject wikiDetailPopupPrefab;
    [SerializeField]
    private GameObject upgradePopupPrefab;
    [SerializeField]
    private GameObject catsShopPopupPrefab;
    [SerializeField]
    private GameObject noRoomPopupPrefab;
    [SerializeField]
    private GameObject storePopupPrefab;
    [SerializeField]
    private GameObject takeDiamondGoodsPopupPrefab;
    [SerializeField]
    private GameObject noGoodsInformationPopupPrefab;
    [SerializeField]
    private GameObject startCollectPopupPrefab;
    [SerializeField]
    private GameObject startCollectFailPopupPrefab;
    [SerializeField]
    private GameObject progressPlanetPopupPrefab;
    [SerializeField]
    private GameObject offerPurchasePopupPrefab;
    [SerializeField]
    private GameObject quitPopupPrefab;
    [SerializeField]
    private GameObject offerContinueX2PopupPrefab;
    [SerializeField]
    private GameObject purchaseRestoredInfoPopupPrefab;

    /// <summary>
    /// Maps each popup type to its serialized prefab, and any type without a case returns null. The
    /// names do not all match one for one: StoreDiamonds maps to storePopupPrefab, and
    /// PurchaseRestored maps to purchaseRestoredInfoPopupPrefab.
    /// </summary>
    private GameObject GetPopupPrefab(TypePopup popup)
    {
        switch (popup)
        {
            case TypePopup.LockRegion:
                return lockRegionPopupPrefab;
            case TypePopup.Magnet:
                return magnetPopupPrefab;
            case TypePopup.NoCoins:
                return noCoinsPopupPrefab;
            case TypePopup.NoDiamonds:
                return noDiamondsPopupPrefab;
            case TypePopup.NewCat:
                return newCatPopupPrefab;
            case TypePopup.FailRestartGame:
                return failRestartGamePopupPrefab;
            case TypePopup.SuccessRestartGame:
                return successRestartGamePopupPrefab;
            case TypePopup.Settings:
                return settingsPopupPrefab;
            case TypePopup.RateUs:
                return rateUsPopupPrefab;
            case TypePopup.DoubleCoins:
                return doubleCoinsPopupPrefab;
            case TypePopup.Wiki:
                return wikiPopupPrefab;
            case TypePopup.WikiDetail:
                return wikiDetailPopupPrefab;
            case TypePopup.Upgrade:
                return upgradePopupPrefab;
            case TypePopup.CatsShop:
                return catsShopPopupPrefab;
            case TypePopup.NoRoom:
                return noRoomPopupPrefab;
            case TypePopup.StoreDiamonds:
                return storePopupPrefab;
            case TypePopup.TakeDiamondGoods:
                return takeDiamondGoodsPopupPrefab;
            case TypePopup.NoGoodsInformation:
                return noGoodsInformationPopupPrefab;
            case TypePopup.StartCollect:
                return startCollectPopupPrefab;
            case TypePopup.ProgressPlanet:
                return progressPlanetPopupPrefab;
            case TypePopup.OfferPurchase:
                return offerPurchasePopupPrefab;
            case TypePopup.Quit:
                return quitPopupPrefab;
            case TypePopup.StartCollectFail:
                return startCollectFailPopupPrefab;
            case TypePopup.OfferContinueX2:
                return offerContinueX2PopupPrefab;
            case TypePopup.PurchaseRestored:
                return purchaseRestoredInfoPopupPrefab;
            default:
                return null;
        }

    }

    public BasePopup OpenPopup (TypePopup popup)
    {
        GameObject prefab = GetPopupPrefab (popup);
        // Position and scale are set explicitly after parenting, so every popup opens centred in
        // popupsParent at unit scale, whatever the prefab's root transform holds.
        GameObject popupGo = Instantiate (prefab, popupsParent);

        popupGo.transform.localPosition = Vector3.zero;
        popupGo.transform.localScale = Vector3.one;

        // The prefab's root must carry a BasePopup component. The close handler is attached before
        // Init, so a close raised during Init is still handled.
        BasePopup newPopup = popupGo.GetComponent<BasePopup>();
        newPopup.ClosedEvent += ClosedPopupHandler;
        newPopup.Init(popupsParent);

        return newPopup;
    }

    /// <summary>
    /// Receives the popup that closed. Dispose runs first while the object still exists, then the
    /// whole GameObject is destroyed, so showing that popup again requires another OpenPopup call.
    /// </summary>
    private void ClosedPopupHandler(BasePopup popupObject)
    {
        popupObject.Dispose();
        Destroy(popupObject.gameObject);
    }

    /// <summary>
    /// Returns the transform under which every popup is created.
    /// </summary>
    public Transform GetPopupParent {
        get { return popupsParent.transform; }
    }

}
