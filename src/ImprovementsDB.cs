/*
 * Parses the improvement table once from a JSON text asset keyed by improvement type. It then
 * serves the info for each level and the highest level index.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The levels of each improvement, read from Resources/Improvements.
/// </summary>
public static class ImprovementsDB
{
    private static Dictionary<TypeImprovement, ImprovementLevelInfo[]> improvements;

    private static Dictionary<TypeImprovement, ImprovementLevelInfo[]> Improvements
    {
        get
        {
            if (improvements == null)
            {
                // Lazy load: the asset is read and parsed only on first use, then cached.
                improvements = JsonConvert.DeserializeObject<Dictionary<TypeImprovement, ImprovementLevelInfo[]>>(Resources.Load<TextAsset>("Improvements").text);
            }
            return improvements;
        }
    }

    /// <summary>
    /// Null past the last level.
    /// </summary>
    public static ImprovementLevelInfo GetImprovementLevelInfo(TypeImprovement typeImprovement, int level)
    {
        // The dictionary indexer throws KeyNotFoundException for a type that has no entry.
        ImprovementLevelInfo[] levels = Improvements[typeImprovement];
        return level < levels.Length ? levels[level] : null;
    }

    public static int GetMaxLevel(TypeImprovement typeImprovement)
    {
        // Index of the last level: an improvement with 5 levels gives 4, so its levels run from 0
        // to 4.
        return Improvements[typeImprovement].Length - 1;
    }
}
