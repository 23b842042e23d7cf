using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cat offered in the cat shop, with its buy buttons for coins, diamonds and (newest cat only) a video.
/// </summary>
public class CatShopElem : MonoBehaviour
{
    public event Action<CatShopElem, TypeMoney> TryBuyEvent;

    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Image catImage;
    [SerializeField]
    private GameObject lightObject;
    [SerializeField]
    private Button buyForCoinsButton;
    [SerializeField]
    private Button buyForDiamondsButton;
    [SerializeField]
    private Button buyForVideoButton;
    [SerializeField]
    private Text coinsPriceText;
    [SerializeField]
    private Text diamondsPriceText;

    private int idCat;
    private CatDBItem catInfo;
    private double coinsPrice;
    private Color priceColor;

    public void Init(int idCat, bool isLast)
    {
        this.idCat = idCat;
        catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);
        nameText.text = catInfo.Name;
        catImage.sprite = catInfo.CatSprite;
        priceColor = coinsPriceText.color;
        buyForCoinsButton.onClick.AddListener(() => TryBuyEvent?.Invoke(this, TypeMoney.Coin));
        buyForDiamondsButton.onClick.AddListener(() => TryBuyEvent?.Invoke(this, TypeMoney.Diamond));
        buyForVideoButton.onClick.AddListener(() => TryBuyEvent?.Invoke(this, TypeMoney.Free));
        buyForVideoButton.gameObject.SetActive(isLast);
        RefreshAfterBought();
    }

    public int GetIdCat { get { return idCat; } }
    public double GetCoinsPrice { get { return coinsPrice; } }
    public int GetDiamondPrice { get { return catInfo.DiamondsPrice; } }
    public Vector3 GetPositionOfCatImage { get { return catImage.transform.position; } }
    public Sprite GetSpriteOfCat { get { return catImage.sprite; } }

    public GameObject GetBuyForCoinsButton()
    {
        return buyForCoinsButton.gameObject;
    }

    /// <summary>
    /// The coins price grows by 15% with each cat of this kind already bought for coins.
    /// </summary>
    public void RefreshAfterBought()
    {
        coinsPrice = catInfo.CoinsPrice * Math.Pow(1.15, PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Coin));
        coinsPriceText.text = GameHelper.FormatPrice(coinsPrice, true);
        diamondsPriceText.text = GameHelper.FormatPrice(catInfo.DiamondsPrice);
        RefreshAccess();
    }

    /// <summary>
    /// A price the player cannot pay turns red. The buttons stay clickable: a tap then offers more money.
    /// </summary>
    public void RefreshAccess()
    {
        coinsPriceText.color = GetPriceColor(coinsPrice, TypeMoney.Coin);
        diamondsPriceText.color = GetPriceColor(catInfo.DiamondsPrice, TypeMoney.Diamond);
    }

    /// <summary>
    /// The light marks a cat the shop shows for the first time.
    /// </summary>
    public void ShowLight()
    {
        lightObject.SetActive(!PlayerData.PlayerProgressData.IsShowedInStore(idCat));
        PlayerData.PlayerProgressData.SetCatAsShowedInStore(idCat);
    }

    private Color GetPriceColor(double price, TypeMoney typeMoney)
    {
        return PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(price, typeMoney) ? priceColor : Color.red;
    }
}
