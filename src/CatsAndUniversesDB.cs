/*
 * Parses the cats table from a JSON text asset once, into one array per universe, and serves
 * lookups by direct array indexing.
 */
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The cats of each universe, in level order, read from Resources/CatsAndUniverses.
/// </summary>
public static class CatsAndUniversesDB
{
    private static CatDBItem[][] universes;

    private static CatDBItem[][] Universes
    {
        get
        {
            if (universes == null)
            {
                // The table is cached after the first read, so later calls reuse it.
                universes = JsonConvert.DeserializeObject<CatDBItem[][]>(Resources.Load<TextAsset>("CatsAndUniverses").text);
            }
            return universes;
        }
    }

    public static CatDBItem GetCatInfo(int idUniverse, int idCat)
    {
        // idCat is used as the array index, so each cat's id must equal its position in the list.
        return Universes[idUniverse][idCat];
    }

    public static CatDBItem[] GetAllCatInfos(int idUniverse)
    {
        return Universes[idUniverse];
    }

    public static int GetCountCatsInUniverse(int idUniverse)
    {
        return Universes[idUniverse].Length;
    }

    public static bool IsLastCatInUniverse(int idUniverse, CatDBItem catInfo)
    {
        // With 12 cats in a universe, only the cat with Id 11 counts as last.
        return catInfo.Id == Universes[idUniverse].Length - 1;
    }
}
