/*
 * Shop popup that lists purchasable cats. Init creates one element per available cat and restores
 * the scroll position saved on the previous Close. Each element's buy request goes to
 * TryBuyHandler, which blocks repeat purchases with the static idOfBuyingCat and checks that the
 * region has room. It then pays by rewarded video, coins or diamonds. A success goes through
 * CatBoughtHandler. A payment failure closes the shop and opens a no-money popup whose answer
 * reopens the shop. FixedUpdate refreshes every element's availability on each physics step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatShopPopup : FallAnimationPopup
{

    [Header("Settings of popup window")]
    GOStack<Bubble> bubbleCatStack;
    [SerializeField]
    GameObject bubbleCatPrefab;
    [SerializeField]
    Transform parentForCatsShopElems;
    [SerializeField]
    GameObject catShopElemPrefab;

    [SerializeField]
    RectTransform panelGridRect;
    [SerializeField]
    RectTransform gridRect;

    /// <summary>
    /// Static guard against buying the same cat twice at once. -1 means no purchase is pending. It
    /// is reset on close, when a purchase completes and when a rewarded video fails.
    /// </summary>
    static int idOfBuyingCat = -1;

    public UnityEngine.GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        return shopElements[0].GetBuyForCoinsButton();
    }

    /// <summary>
    /// Static, so the scroll offset carries over to the next shop instance. Close saves it and Init
    /// applies it.
    /// </summary>
    private static float lastYPositionOfScrollPanel;

    List<CatShopElem> shopElements;

    public void Start()
    {
        Canvas.ForceUpdateCanvases();
        // If the grid is taller than its panel, the difference is negative and the grid is shifted
        // by it. For a panel of 800 and a grid of 1000 the result is -200, and subtracting it
        // raises the anchored y by 200.
        float heightBetwenGridAndPanel = panelGridRect.rect.height - gridRect.sizeDelta.y;
        Debug.Log(string.Format("{0} || {1}", panelGridRect.rect.height, gridRect.sizeDelta.y));
        if (heightBetwenGridAndPanel < 0)
        {
            gridRect.anchoredPosition -= Vector2.zero.SetY(heightBetwenGridAndPanel);
        }
        // Any close, including the ones triggered from purchase branches, clears a pending
        // purchase guard.
        ClosedEvent += (value) => idOfBuyingCat = -1;
    }

    UnityEngine.RectTransform scrollPanel;

    /// <summary>
    /// Called from BasePopup.Init, so this work happens while the popup is still hidden.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        scrollPanel = parentForCatsShopElems.GetComponent<RectTransform>();
        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);
        bubbleCatStack = new GOStack<Bubble>();
        bubbleCatStack.Init(bubbleCatPrefab, PopupWindowRectTransform.transform, 5);
        int countAvail = PlayerData.PlayerProgressData.GetCountCatsAvailableInStore();
        shopElements = new List<CatShopElem>(countAvail);
        ShowCatElements(countAvail);
        bubbleCatStack.Reset();
        GuiController.Instance.MainGameWindow.GetShopsButtons.RefreshAttentions();
    }

    private void ShowCatElements(int count)
    {
        for (int i = 0; i < count; i++)
        {
            CatShopElem elem = Instantiate(catShopElemPrefab, parentForCatsShopElems).GetComponent<CatShopElem>();
            elem.transform.localScale = Vector3.one;

            elem.TryBuyEvent += TryBuyHandler;
            // Passes the element index and whether it is the last element.
            elem.Init(i, i == count - 1);
            elem.ShowLight();
            shopElements.Add(elem);
        }
    }

    void TryBuyHandler(CatShopElem elem,TypeMoney typeMoney)
    {
        // A repeat tap on the cat already being bought is ignored. Tapping a different cat
        // replaces the guard.
        if (elem.GetIdCat == idOfBuyingCat) return;
        idOfBuyingCat = elem.GetIdCat;
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, elem.GetIdCat);
        // A full region blocks the purchase unless a tutorial is active. The shop closes, which
        // clears the guard through ClosedEvent, and the no-room popup opens.
        if (GameHelper.IsRegionFull(catInfo.IdRegion) && !TutorialController.Instance.IsTutorialActive())
        {
            GuiController.Instance.OpenNoRoomPopup(elem.GetIdCat, true);
            Close();
            return;
        }
        CatShopElem catShowElem = elem;

        switch (typeMoney)
        {
            case TypeMoney.Free:
                {
                    // Only one rewarded video runs at a time. Success records analytics and
                    // completes the purchase. Failure clears both the guard and the flag.
                    if (PlayerData.IsRewardShowing) return;
                    PlayerData.IsRewardShowing = true;
                    Wazzapps.WazzappsLocator.getPlugin().ShowRewardedVideoAd(
                    () =>
                    {
                        Analitics.AdsShowFreeCat(elem.GetIdCat);
                        CatBoughtHandler(catShowElem);
                        PlayerData.IsRewardShowing = false;
                    }
                    ,
                    () =>
                    {
                        idOfBuyingCat = -1;
                        PlayerData.IsRewardShowing = false;
                    });
                }
                break;
            case TypeMoney.Coin:
                {

                    // RemoveMoney reports whether payment succeeded. On success the purchase is
                    // recorded, the element refreshed and analytics sent with the updated purchase
                    // count. On failure the no-coins popup opens, and its Close resets the guard.
                    if (PlayerData.PlayerResourcesData.RemoveMoney(catShowElem.GetCoinsPrice, TypeMoney.Coin, true))
                    {
                        PlayerData.PlayerProgressData.CatWasBought(catShowElem.GetIdCat, TypeMoney.Coin);

                        catShowElem.RefreshAfterBought();

                        Analitics.TryBuyCat(TypeMoney.Coin, catShowElem.GetIdCat,
                            PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Coin), true);

                        CatBoughtHandler(catShowElem);
                    }
                    else
                    {
                        Analitics.TryBuyCat(TypeMoney.Coin, catShowElem.GetIdCat,
                            PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Coin), false);
                        CallNoCoinsPopup();

                    }
                }
                break;
            case TypeMoney.Diamond:
                {

                    // The diamond price is cast to ulong to match RemoveMoney's parameter, unlike
                    // the coin price.
                    if (PlayerData.PlayerResourcesData.RemoveMoney((ulong)catShowElem.GetDiamondPrice, TypeMoney.Diamond, true))
                    {
                        PlayerData.PlayerProgressData.CatWasBought(catShowElem.GetIdCat, TypeMoney.Diamond);

                        catShowElem.RefreshAfterBought();

                        Analitics.TryBuyCat(TypeMoney.Diamond, catShowElem.GetIdCat,
                            PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Diamond), true);

                        CatBoughtHandler(catShowElem);
                    }
                    else
                    {
                        Analitics.TryBuyCat(TypeMoney.Diamond, catShowElem.GetIdCat,
                            PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Diamond), false);
                        CallNoDiamondsPopup();
                    }
                }
                break;
        }
        // Reached after every payment branch. For the rewarded video it runs before the ad result
        // arrives.
        GuiController.Instance.MainGameWindow.GetRegionButtonsController.CheckFullOfTheFirstRegion();
    }

    /// <summary>
    /// Access is refreshed on every physics step, so elements follow balance changes while the shop
    /// is open.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < shopElements.Count; i++)
        {
            shopElements[i].RefreshAccess();
        }
    }

    void CatBoughtHandler(CatShopElem elem)
    {
        idOfBuyingCat = -1;
        GameController.Instance.CatBoughtHandler(elem.GetIdCat);
        TutorialController.Instance.CatBought();
        // During the tutorial the bubble and light effects are skipped.
        if (TutorialController.Instance.IsTutorialActive()) return;
        Bubble bubble = bubbleCatStack.Get();

        bubble.ShowAt(elem.GetPositionOfCatImage, Vector3.one, elem.GetSpriteOfCat);

        elem.ShowLight();

        // The shop closes itself when IsCountOfCatBougth1 returns true.
        if (PlayerData.PlayerProgressData.IsCountOfCatBougth1())
        {
            Close();
        }
    }

    /// <summary>
    /// The shop closes first, then the no-coins popup opens. Either answer reopens the shop.
    /// </summary>
    void CallNoCoinsPopup()
    {
        Close();
        Action callBack = () =>
        {
            GuiController.Instance.OpenCatsShopPopup();
        };
        var popup_2 = GuiController.Instance.OpenNoCoinsPopup();
        popup_2.NoEvent += callBack;
        popup_2.YesEvent += callBack;
    }

    void CallNoDiamondsPopup()
    {
        Close();
        // Unlike the coins case, only NoEvent reopens the shop here.
        Action callBack = ()
            =>
        {
            GuiController.Instance.OpenCatsShopPopup();
        };
        var popup = GuiController.Instance.OpenNoDiamondsPopup();
        popup.NoEvent += callBack;
    }

    public override void Close()
    {
        base.Close();
        // Saved after the fade-out starts. Init applies this offset on the next opening.
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
}
