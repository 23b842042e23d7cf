using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offline earnings: Yes watches a rewarded video for double coins, No collects them as they are.
/// </summary>
public class StartCollectPopup : BasePopup
{
    [SerializeField]
    private Text coinsText;

    private double coins;

    public void SetCoins(double coins)
    {
        this.coins = coins;
        coinsText.text = GameHelper.FormatPrice(coins, true);
    }

    protected override void OnPressYes()
    {
        // A video that fails still pays the plain amount.
        Wazzapps.WazzappsLocator.getPlugin().ShowRewardedVideoAd(() => Collect(coins * 2), () => Collect(coins));
    }

    protected override void OnPressNo()
    {
        Collect(coins);
    }

    private void Collect(double count)
    {
        PlayerData.PlayerResourcesData.AddMoney(count, TypeMoney.Coin);
    }
}
