/*
 * Top-bar panel that shows coins, coins per second, diamonds and the universe level. Awake
 * subscribes to the player data events and fills every field once. After that each event refreshes
 * only the text it affects.
 */
using UnityEngine;

public class MoneyInformationPanel : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text nowCoinsInfoText;
    [SerializeField]
    private UnityEngine.UI.Text coinsPerSecondInfoText;

    [SerializeField]
    private UnityEngine.UI.Text diamondsInfoText;

    [SerializeField]
    private GameObject universeInfoObject;
    [SerializeField]
    private UnityEngine.UI.Text universeInfoText;

    private void Awake()
    {
        // These handlers are subscribed in Awake, and no unsubscribe appears in this class.
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent += RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent += MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent += MoneyChanged;
        PlayerData.PlayerProgressData.LevelUniverseUppedEvent += RefreshUniverseLevel;
        RefreshNowCoins();
        RefreshNowDiamonds();
        RefreshUniverseLevel();
        RefreshCoinsPerSecond();
    }

    /// <summary>
    /// Add and remove events share this handler. Only the coin or diamond text is refreshed, and
    /// other money types are ignored.
    /// </summary>
    private void MoneyChanged(double countChanged, TypeMoney typeMoney)
    {
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                RefreshNowCoins();
                break;
            case TypeMoney.Diamond:
                RefreshNowDiamonds();
                break;
            default:
                break;
        }
    }

    private void RefreshNowCoins()
    {
        nowCoinsInfoText.text = GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Coins, true);
    }

    private void RefreshNowDiamonds()
    {
        // The diamond count is formatted without the second argument that the coin texts pass, and
        // is prefixed with a space.
        diamondsInfoText.text = string.Format(" {0}", GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Diamonds));
    }

    private void RefreshCoinsPerSecond()
    {
        coinsPerSecondInfoText.text = GameHelper.FormatPrice((double)PlayerData.PlayerResourcesData.CoinsPerSecond, true);
    }

    private void RefreshUniverseLevel()
    {
        int actualUniv = PlayerData.PlayerProgressData.GetLevelUniversity(PlayerData.PlayerProgressData.GetActualUniverse);
        // The level object is hidden when the actual universe's level is 0 or less. The text is
        // still updated.
        universeInfoObject.SetActive(actualUniv > 0);
        universeInfoText.text = actualUniv.ToString();
    }
}
