/*
 * Runs the user interface: it opens every popup, switches region backgrounds, and relays
 * region-change and restart requests to listeners such as GameController. Init sets Instance and
 * connects MainGameWindow, popup, new-cat and back-button events to the matching Open methods.
 * Every popup goes through OpenPopup, which blocks the main canvas, records the popup in
 * activePopups, and unblocks and unrecords it on close, raising ChangedCountOfActivePopupEvent
 * both times. Several Open methods first unblur the money panel, and the shop, upgrade and wiki
 * openers may show an interstitial ad before the popup.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Dordevel;

public class GuiController : MonoBehaviour
{
    public static GuiController Instance;

    public static event Action ChangedCountOfActivePopupEvent;

    public event Action<int> StartChangeRegionEvent;

    public event Action EndChangeRegionEvent;

    public event Action StartMagnetProcessEvent;

    public event Action StartRestartGameEvent;

    public MainGameWindow MainGameWindow;

    [SerializeField]
    private GuiPopupController guiPopupController;
    [SerializeField]
    private GuiUnblurController guiUnblurController;
    [SerializeField]
    private GameObject blockPanelOfMainCanvas;
    [SerializeField]
    private GameObject blockPanelOfPopupCanvas;
    [SerializeField]
    private BackGroundChangerScript backGroundChangerScript;
    [SerializeField]
    private BlurManager blurManager;
    [SerializeField]
    private DiamondPanelGlare diamondGlareAnimation;

    /// <summary>
    /// Popups currently open through OpenPopup, in opening order; GetActivePopup searches it.
    /// </summary>
    private List<BasePopup> activePopups;

    private UnityEngine.UI.GraphicRaycaster graphicRaycasterOfBlockPanelOfMainCanvas;

    public void Init() {
        blurManager.Init();

        Instance = this;

        SetBlockOfMainCanvas(false);
        SetBlockOfPopupCanvas(false);

        MainGameWindow.Init();

        // Every newly opened cat refreshes the region buttons. The new-cat popup is skipped for id
        // 0.
        PlayerData.PlayerProgressData.OpenedNewCatEvent += idCat => {
            if (idCat != 0) {
                OpenNewCatPopup().SetCatInfo(idCat);
            }
            MainGameWindow.RefreshRegionButtons();
        };

        MainGameWindow.ChooseRegionFailedEvent += OpenLockedRegionPopup;
        MainGameWindow.ChooseRegionSuccessEvent += StartChangeRegion;
        MainGameWindow.RestartGameFailedEvent += OpenFailRestartGamePopup;
        MainGameWindow.RestartGameSuccessEvent += OpenSuccessRestartGamePopup;

        // The diamond panel glares only while no popups are open.
        BasePopup.CountPopupsChangedEvent += value => {
            if (value == 0) {
                diamondGlareAnimation.StartGlaring();
            } else {
                diamondGlareAnimation.StopGlaring();
            }
        };
        backGroundChangerScript.Init();
        backGroundChangerScript.StartChangeRegion(0, false, 0.5f);
        activePopups = new List<BasePopup>(5);

        guiUnblurController.Init();
        // The money information is reblurred on each blur change, except when exactly one popup is
        // open.
        BasePopup.BlurChangedEvent += () => {
            if (BasePopup.GetCountPopups == 1) {
                return;
            }
            guiUnblurController.SetBlurMoneyInformation();
        };

        // The back button asks to quit only when no popup is open.
        BackPressHandler.BackPressEvent += () => {
            if(BasePopup.GetCountPopups == 0) {
                OpenQuitPopup();
            }
        };
    }

    public GuiPopupController GetPopupController {
        get {
            return guiPopupController;
        }
    }

    /// <summary>
    /// Returns the first open popup of type T, or null when none is open.
    /// </summary>
    public T GetActivePopup<T>() where T : BasePopup {
        var popup = activePopups.FirstOrDefault(x => x is T);
        return popup as T;
    }

    public void SetBlockOfMainCanvas(bool value, bool canClickGameObjects = true) {
        blockPanelOfMainCanvas.SetActive(value);
    }

    public void SetBlockOfPopupCanvas(bool value) {
        blockPanelOfPopupCanvas.SetActive(value);
    }

    /// <summary>
    /// The region is stored and EndChangeRegionEvent fires only after the background animation
    /// ends. StartChangeRegionEvent fires immediately after that animation starts. GameController
    /// hooks ChangeRegionLogic to both.
    /// </summary>
    void StartChangeRegion(int idRegion) {
        Analitics.WorldButtonPressed(idRegion);
        backGroundChangerScript.BackGroundChangedEvent += () => {
            PlayerData.ActualRegion = idRegion;
            if (EndChangeRegionEvent != null) {
                EndChangeRegionEvent();
            }
        };
        backGroundChangerScript.StartChangeRegion(idRegion, true, 0.5f);

        if (StartChangeRegionEvent != null) {
            StartChangeRegionEvent(idRegion);
        }
    }

    public void OpenCatsShopPopup() {
        // No ad is shown on the first shop visit (count 0), during the tutorial, before an
        // interstitial is loaded, or while the ad cooldown is running. For players with NoAds the
        // ad is skipped but the cooldown still restarts.
        if (PlayerData.PlayerStatisticData.CountOpenedCatsShop != 0 && DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial) {
            if (!PlayerData.PlayerResourcesData.NoAds) {
                DordevelLocator.getPlugin().ShowInterstitial();
            }
            AdsBehaviour.ResetTimer();
        }

        guiUnblurController.SetUnblurMoneyInformation();
        var catsShopPopup = OpenPopup(TypePopup.CatsShop);
        // Closing the shop starts the light effect on active cats, so newly bought cats are
        // highlighted.
        catsShopPopup.ClosedEvent += value => {
            GameController.Instance.StartShowLightings();
        };

        PlayerData.PlayerStatisticData.CountOpenedCatsShop += 1;
    }

    /// <summary>
    /// Income is recomputed before the popup opens, so it shows the current coins per second.
    /// </summary>
    public BasePopup OpenDoubleCoinsPopup() {
        GameController.Instance.CalculateCoinsPerSecond();
        return OpenPopup(TypePopup.DoubleCoins);
    }

    public void OpenDoubleCoinsInfoPopup() {
        OpenDoubleCoinsPopup();
    }

    public void OpenFailRestartGamePopup() {
        OpenPopup(TypePopup.FailRestartGame);
    }

    public void OpenLockedRegionPopup() {
        OpenPopup(TypePopup.LockRegion);
    }

    public NewCatPopup OpenNewCatPopup() {
        return OpenPopup(TypePopup.NewCat) as NewCatPopup;
    }

    public BasePopup OpenNoCoinsPopup() {
        guiUnblurController.SetUnblurMoneyInformation();
        var noCoinsPopup = OpenPopup(TypePopup.NoCoins);
        return noCoinsPopup;
    }

    public BasePopup OpenNoDiamondsPopup() {
        guiUnblurController.SetUnblurMoneyInformation();
        var noCoinsPopup = OpenPopup(TypePopup.NoDiamonds);
        return noCoinsPopup;
    }

    public void OpenNoGoodsInformation(string text) {
        var information = OpenPopup(TypePopup.NoGoodsInformation);
        (information as NoGoodsInformationPopup).SetText(text);
    }

    /// <summary>
    /// By default, answering yes opens the cats shop. Callers can turn this off.
    /// </summary>
    public void OpenNoRoomPopup(int idCat, bool willOpenCatsShopPopup = true) {
        var noRoomPopup = OpenPopup(TypePopup.NoRoom);
        if (willOpenCatsShopPopup) {
            noRoomPopup.YesEvent += () => {
                OpenCatsShopPopup();
            };
        }
        (noRoomPopup as NoRoomPopup).SetCatId(idCat);
    }

    public void OpenOfferPurchase() {
        OpenPopup(TypePopup.OfferPurchase);
    }

    public void OpenProgressPlanetPopup() {
        OpenPopup(TypePopup.ProgressPlanet);
    }

    public void OpenRateUsPopup() {
        var popup = OpenPopup(TypePopup.RateUs);
        popup.YesEvent += () => {
            Analitics.RatedUs(true);  
            Application.OpenURL(LinkList.GetLink(TypeLink.MarketGameLink));
        };
        popup.NoEvent += () => {
            Analitics.RatedUs(false);
        };
    }

    /// <summary>
    /// The popup shows the offline coins and reports twice that amount to analytics. The callback
    /// runs on close; GameContinue uses it to unpause the game.
    /// </summary>
    public void OpenStartCollectPopup(double coins, System.Action callBackOnClosed) {
        guiUnblurController.SetUnblurMoneyInformation();
        var popup = OpenPopup(TypePopup.StartCollect) as StartCollectPopup;
        popup.SetCoins(coins);
        Analitics.AdsRequestX2(coins * 2);

        popup.ClosedEvent += value => {
            callBackOnClosed.Invoke();
        };
    }

    public void OpenStartCollectFailPopup() {
        guiUnblurController.SetUnblurMoneyInformation();
        OpenPopup(TypePopup.StartCollectFail);
    }

    public void OpenSettingsPopup() {
        OpenPopup(TypePopup.Settings);
    }

    public void OpenStoreDiamond() {
        Analitics.InnappWindowOpen();
        OpenPopup(TypePopup.StoreDiamonds);
    }

    public void OpenSuccessRestartGamePopup() {
        var popup = OpenPopup(TypePopup.SuccessRestartGame);
        popup.YesEvent += () => {
            if (StartRestartGameEvent != null) {
                StartRestartGameEvent();
            }
        };
    }

    /// <summary>
    /// Both yes and no run the same action, which removes count of that currency and adds the same
    /// count back.
    /// </summary>
    public void OpenTakeDiamondGoods(int count, TypeMoney typeMoney, string id) {
        var popup = OpenPopup(TypePopup.TakeDiamondGoods) as TakeDiamondGoodsPopup;
        popup.SetGoods(id);
        Action action = () => {
            PlayerData.PlayerResourcesData.RemoveMoney(count, typeMoney, false);
            PlayerData.PlayerResourcesData.AddMoney(count, typeMoney);
        };
        popup.YesEvent += action;
        popup.NoEvent += action;
    }

    public void OpenPurchaseRestoredInfoPopup() { 
        OpenPopup(TypePopup.PurchaseRestored);
    }

    public void OpenUpgradePopup() {
        guiUnblurController.SetUnblurMoneyInformation();
        // Same ad rules as the cats shop, but the money panel is unblurred before the check rather
        // than after.
        if (PlayerData.PlayerStatisticData.CountOpenedUpgradeShop != 0 && DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial) {
            if (!PlayerData.PlayerResourcesData.NoAds) {
                DordevelLocator.getPlugin().ShowInterstitial();
            }
            AdsBehaviour.ResetTimer();
        }

        Analitics.AdsRequestDoubleCoins(0);
        OpenPopup(TypePopup.Upgrade);

        PlayerData.PlayerStatisticData.CountOpenedUpgradeShop += 1;
    }

    /// <summary>
    /// Closing the detail view with no returns to the wiki list.
    /// </summary>
    public void OpenWikiDetailPopup(int idCat) {
        var wikiDetailPopup = OpenPopup(TypePopup.WikiDetail);
        (wikiDetailPopup as WikiDetailPopup).SetCat(idCat);
        wikiDetailPopup.NoEvent += () => {
            OpenWikiPopup();
        };
    }

    public void OpenWikiPopup() {
        // Unlike the shop and upgrade popups, the wiki has no first-visit exemption from the
        // interstitial.
        if (DordevelLocator.getPlugin().IsInterstitialLoaded && !TutorialController.Instance.IsTutorialActive() && AdsBehaviour.CanShowInterstitial) {
            if (!PlayerData.PlayerResourcesData.NoAds) {
                DordevelLocator.getPlugin().ShowInterstitial();
            }
            AdsBehaviour.ResetTimer();
        }

        Analitics.OpenWikiPopup();
        OpenPopup(TypePopup.Wiki);
    }

    void OpenQuitPopup() {
        var popup = OpenPopup(TypePopup.Quit);
        popup.YesEvent += Application.Quit;
    }

    public void OpenOfferContinueX2Popup() {
        Analitics.AdsRequestDoubleCoins(1);
        OpenPopup(TypePopup.OfferContinueX2);
    }

    /// <summary>
    /// Shows the popup from the popup controller and blocks the main canvas. On close the block
    /// stays while the magnet is active; otherwise it is removed. The popup-canvas block panel is
    /// moved to the end of its siblings, so it draws above them.
    /// </summary>
    private BasePopup OpenPopup(TypePopup type) {
        var popup = guiPopupController.OpenPopup(type);
        SetBlockOfMainCanvas(true);
        popup.SafeShow();
        popup.ClosedEvent += popupTemp => {
            if (!PlayerData.IsMagnetActivated) {
                SetBlockOfMainCanvas(false);
            }
            activePopups.Remove(popupTemp);
            if (ChangedCountOfActivePopupEvent != null) {
                ChangedCountOfActivePopupEvent();
            }
        };
        activePopups.Add(popup);
        blockPanelOfPopupCanvas.transform.SetAsLastSibling();
        if (ChangedCountOfActivePopupEvent != null) {
            ChangedCountOfActivePopupEvent();
        }
        return popup;
    }
}
