/*
 * Tracks which improvements the player can reach and whether any ready one still needs the
 * attention mark on the laboratory button. An improvement becomes accessible once the number of
 * opened cats reaches a per-type threshold, and this is rechecked whenever a new cat opens. Each
 * cat merge adds to the merge count of accessible improvements that still need merges. An
 * improvement that is accessible, has enough merges and has not been shown sets the flag that
 * HasNewImprovements exposes.
 */
using System.Linq;
using UnityEngine;

public class ImprovementsController : MonoBehaviour
{
    static ImprovementsController instance;
    [SerializeField]
    
    ButtonInLaboratory upgradeButton;
    
    TypeImprovement[] improvements;
    bool willShowAttention;
    public void Awake()
    {
        instance = this;

        // Holds every enum value, so a new improvement type is covered by both loops.
        improvements = System.Enum.GetValues(typeof(TypeImprovement)).Cast<TypeImprovement>().ToArray();
        
        PlayerData.PlayerProgressData.OpenedNewCatEvent += (int idCat) =>
        {
            CheckUpgrades();
        };

        CatController.CatsMergedEvent += (int value) =>
        {
            TryAddMerge();
        };

        CheckUpgrades();
    }

    public static void Refresh()
    {
        instance.CheckUpgrades();
    }

    public static bool HasNewImprovements
    {
        get
        {
            return instance.willShowAttention;
        }
    }

    public void CheckUpgrades()
    {
        willShowAttention = false;

        for (int i = 0; i < improvements.Length; i++)
        {
            ImprovementData dataOfImprovement = PlayerData.PlayerProgressData.GetImprovementData(improvements[i]);

            if (!dataOfImprovement.IsAccessible)
            {
                // Thresholds are counts of opened cats; for example, AutoCollectCoins becomes
                // accessible once 6 or more cats are opened. MergeScale and AutoBurstBubble are
                // not unlocked by this switch.
                switch (improvements[i])
                {
                    case TypeImprovement.CreatingCapsuleTime:
                        TrySetDataOfImprovementAsAccessible(dataOfImprovement, 5);
                        break;
                    case TypeImprovement.AutoCollectCoins:
                        TrySetDataOfImprovementAsAccessible(dataOfImprovement, 6);
                        break;
                    case TypeImprovement.StartCatLevel:
                        TrySetDataOfImprovementAsAccessible(dataOfImprovement, 9);
                        break;
                    case TypeImprovement.MergeScale:
                        
                        break;
                    case TypeImprovement.Magnet:
                        TrySetDataOfImprovementAsAccessible(dataOfImprovement, 7);
                        break;
                    case TypeImprovement.AutoBurstBubble:
                        break;
                }
            }

            if (dataOfImprovement.IsAccessibleAndEnoughtMerges)
            {
                // Accumulates with OR, so a single unseen ready improvement keeps the flag set for
                // the rest of the loop.
                willShowAttention |= !dataOfImprovement.IsShowed;
            }

        }

        upgradeButton.SetAttention(willShowAttention);
    }

    private void TrySetDataOfImprovementAsAccessible(ImprovementData dataOfImprovement, int idCatWhichLetsToOpenImprovement)
    {
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() >= idCatWhichLetsToOpenImprovement)
            dataOfImprovement.IsAccessible = true;
    }

    private void TryAddMerge()
    {
        for (int i = 0; i < improvements.Length; i++)
        {
            ImprovementData dataOfImprovement = PlayerData.PlayerProgressData.GetImprovementData(improvements[i]);
            // Only accessible improvements that are still short of merges count this merge.
            // CheckUpgrades then re-evaluates the attention mark.
            if (dataOfImprovement.IsAccessible && !dataOfImprovement.IsAccessibleAndEnoughtMerges)
                dataOfImprovement.AddMerge();
        }

        CheckUpgrades();
    }
}
