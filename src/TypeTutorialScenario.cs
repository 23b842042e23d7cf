/// <summary>
/// Tutorial scenarios; TutorialController marks BuyCat as passed when the first cat is bought.
/// </summary>
public enum TypeTutorialScenario
{
    BuyCat,
    UsingMagnet
}
