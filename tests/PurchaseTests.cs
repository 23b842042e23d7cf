/*
 * Runs the game in process from the run's save folder, completes a diamond purchase by hand, and
 * checks that 5 + 100 = 105 diamonds reach both memory and the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The one test that plays inside the test process: only a test's own call completes a purchase.
/// </summary>
public class PurchaseTests
{
    [Fact]
    public void ACompletedPurchaseCreditsTheDiamondsSavesThemAndOpensTakeDiamondGoods()
    {
        using (GameRun run = GameRun.WithSave("{Resources:{Diamonds:5}}"))
        {
            UnityHost.PersistentDataPath = run.DataPath;
            Program.Start();
            StoreController.Instance.CompletePurchaseForTest("diamonds_100");
            Program.Step(10);

            Assert.Equal(105UL, PlayerData.PlayerResourcesData.Diamonds);
            Assert.Equal(105, (int)run.Save["Resources"]["Diamonds"]);
            GameObject popup = UnityHost.AllGameObjects().Single(x => x.activeInHierarchy && x.name == "TakeDiamondGoodsPopup(Clone)");
            Assert.Contains(popup.GetComponentsInChildren<UnityEngine.UI.Text>(), x => x.text == "100");

            // Confirming the goods popup must not credit the diamonds a second time.
            popup.GetComponent<BasePopup>().PressYes();
            Program.Step(10);
            Assert.Equal(105UL, PlayerData.PlayerResourcesData.Diamonds);
            // Ends the in-process game before the run is disposed.
            Application.Quit();
        }
    }
}
