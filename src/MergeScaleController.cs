using UnityEngine;
using UnityEngine.UI;

public class MergeScaleController : MonoBehaviour
{
    private static MergeScaleController instance;

    [SerializeField]
    private SoundName ScaleIsFullSound;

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
    /// Each merge adds one to the count. When the count reaches the level's Value, it resets to 0
    /// and the full sound plays. For example, with Value 20 the 20th merge resets it.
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
        }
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
