/// <summary>
/// The game ships no tutorial steps, so no scenario is ever running and normal play starts at once.
/// The first cat bought passes the BuyCat scenario, which shows the lab button.
/// </summary>
public class TutorialController
{
    public static readonly TutorialController Instance = new TutorialController();

    public bool IsTutorialActive()
    {
        return false;
    }

    public bool CanStartNormalGame()
    {
        return !IsTutorialActive();
    }

    public void CatBought()
    {
        if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.BuyCat)) return;
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(TypeTutorialScenario.BuyCat);
        GuiController.Instance.MainGameWindow.SetActiveLabButton(true);
    }
}
