using UnityEngine;
using UnityEngine.UI;

public class MergeScaleController : MonoBehaviour
{
    private static MergeScaleController instance;

    [SerializeField]
    private SoundName ScaleIsFullSound;
    [SerializeField]
    private MergeProgressBar mergeProgressBar;

    private ImprovementLevelInfo improvementLevelInfo;

    private void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        Refresh();
	}

    /// <summary>
    /// Each merge adds one to the count, which the bar shows against the level's Value. When the
    /// count reaches the Value, it resets to 0, the full sound plays and the bar gives its prize.
    /// For example, with Value 20 the 20th merge resets it.
    /// </summary>
    public static void AddMerge()
    {
        PlayerData.PlayerProgressData.MergeCount += 1;
        CheckConditionForGivePrize();
    }

    private static void CheckConditionForGivePrize()
    {
        if (PlayerData.PlayerProgressData.MergeCount >= instance.improvementLevelInfo.Value)
        {
            PlayerData.PlayerProgressData.MergeCount = 0;
            SoundController.Play2D(instance.ScaleIsFullSound);
            instance.mergeProgressBar.StartAnimationOfGivingPrize();
        }
        instance.mergeProgressBar.SetNewAmmount(PlayerData.PlayerProgressData.MergeCount / instance.improvementLevelInfo.Value);
    }

    /// <summary>
    /// Re-reads the threshold for the current level and re-checks it, so a lower threshold at or
    /// below the stored count fires at once.
    /// </summary>
    public static void Refresh()
    {
        Canvas.ForceUpdateCanvases();
        instance.improvementLevelInfo = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.MergeScale, 
            PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.MergeScale).Level);

        CheckConditionForGivePrize();
    }
}
