/// <summary>
/// Offers to continue the double coins once their time has run out, unless a rewarded video is already showing.
/// </summary>
public static class DoubleMoneyManager
{
    public static void TryOpenOfferContinueX2Popup()
    {
        if (!PlayerData.IsRewardShowing)
        {
            GuiController.Instance.OpenOfferContinueX2Popup();
        }
    }
}
