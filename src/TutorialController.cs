/// <summary>
/// The game ships no tutorial steps, so no scenario is ever running and normal play starts at once.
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
}
