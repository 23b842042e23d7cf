/*
 * Keeps a pool of Cat game objects and moves each one between an inactive pool and an active list
 * as cats are shown and removed. Init must run first to pre-create numberOfCats instances, and
 * GetCat adds more whenever the pool runs dry. Every created cat gets three hooks: KillMeAction
 * returns it to the pool, FindPairFunc finds it a nearby partner with the same id, and
 * MergeStartEvent runs MergeStartHandler. That handler records the next-level cat in player data
 * at once but only shows it after the merging cat raises MergeEndEvent.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Linq;

public class CatController : MonoBehaviour
{
    /// <summary>
    /// Raised with the running merge count, which only grows while this event has a subscriber.
    /// </summary>
    public static event Action<int> CatsMergedEvent;
    public event Action CreatedNewCatEvent;

    [SerializeField] private int numberOfCats = 10;
    [SerializeField] private Transform catsParent;
    [SerializeField] private GameObject catPrefab;

    private readonly List<Cat> poolCats = new List<Cat>();
    private readonly List<Cat> activeCats = new List<Cat>();

    private int countMergedCats = 0;

    public void Init()
    {
        for (int i = 0; i < numberOfCats; i++)
        {
            CreateCat();
        }
    }

    public void ShowCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false)
    {
        Cat cat = GetCat();
        cat.BecomeNewCat(catItem, withPlaySound, spawnDiamond);

        CreatedNewCatEvent?.Invoke();
    }

    public void HideAllCat(float timeHiding)
    {
        activeCats.ForEach(x => x.HideCat(timeHiding, true));
    }

    public void DeactivateAllCats()
    {
        // Iterating over a copy keeps the loop valid if hiding a cat removes it from activeCats.
        Cat[] copyActiveCats = activeCats.ToArray();
        foreach (Cat cat in copyActiveCats)
        {
            cat.HideCat(0.5f, false);
        }
    }

    public List<Cat> GetAllActiveCats()
    {
        // Returns a copy, so callers cannot change the controller's own list.
        return activeCats.ToList();
    }

    public void StartLightingActiveCats()
    {
        for (int i = 0; i < activeCats.Count; i++)
        {
            activeCats[i].StartLighting();
        }
    }

    private void CreateCat()
    {
        GameObject catObj = Object.Instantiate(catPrefab, catsParent);
        Cat cat = catObj.GetComponent<Cat>();

        cat.Init();
        // Pooled cats stay inactive until GetCat takes them.
        cat.gameObject.SetActive(false);

        // These delegates are assigned once per instance and stay in place while the cat is reused
        // from the pool.
        cat.KillMeAction = KillCat;
        cat.FindPairFunc = FindPairForCat;
        cat.MergeStartEvent += MergeStartHandler;

        poolCats.Add(cat);
    }

    private Cat GetCat()
    {
        // Growing on demand means GetCat always returns a cat, even when numberOfCats was too
        // small.
        if (poolCats.Count == 0)
            CreateCat();

        // Taking the last element lets RemoveAt run without shifting the list.
        Cat cat = poolCats[poolCats.Count - 1];
        poolCats.RemoveAt(poolCats.Count - 1);

        cat.gameObject.SetActive(true);
        activeCats.Add(cat);

        return cat;
    }

    private void KillCat(Cat cat)
    {
        cat.gameObject.SetActive(false);

        activeCats.Remove(cat);
        poolCats.Add(cat);
    }

    /// <summary>
    /// Groups the non-merging active cats by id in random order and returns the first two cats of
    /// the first group that has at least two. Example: ids {3, 3, 5} can only yield the two cats
    /// with id 3. If no group qualifies, the ref arguments keep the values passed in. If an
    /// exception occurs, both are set to null.
    /// </summary>
    public void GetPairForMerge(ref Cat cat1, ref Cat cat2)
    {
        try
        {
            IEnumerable<Cat> notMergingCats = activeCats.Where(x => x.IsMergingCat == false);
            var groups = notMergingCats.GroupBy(x => x.GetId).OrderBy(x => UnityEngine.Random.value);
            foreach (IGrouping<int, Cat> group in groups)
            {
                int groupCount = group.Count();
                if (groupCount >= 2)
                {
                    Cat[] listTarget = group.ToArray();
                    cat1 = listTarget[0];
                    cat2 = listTarget[1];
                    return;
                }
            }
        }
        catch
        {
            cat1 = cat2 = null;
        }
    }

    /// <summary>
    /// Candidates are other non-merging active cats with the same id whose squared distance is
    /// within RadiusOfMergeCats / BaseScaleFactor * the asker's scale. Example: with scale 0.276
    /// the limit is 4 / 0.276 * 0.276 = 4, which is a distance of 2. Returns the nearest candidate,
    /// or null if there is none.
    /// </summary>
    private Cat FindPairForCat(Cat whoAsks) //возвращает кота, с которым можно объедениться
    {
        float thisCatScaleFactor = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, whoAsks.GetId).ScaleFactor;

        IEnumerable<Cat> allCatFiltered = activeCats.Where(x => x != whoAsks && x.GetId == whoAsks.GetId && x.IsMergingCat == false && (x.GetPosition - whoAsks.GetPosition).sqrMagnitude <= Constants.RadiusOfMergeCats / Constants.BaseScaleFactor * thisCatScaleFactor);
        Cat[] catFiltered = allCatFiltered.ToArray();
        Cat cat = null;
        if (catFiltered.Any())
        {
            float minDistance = catFiltered.Min(x => (x.GetPosition - whoAsks.GetPosition).sqrMagnitude);
            // Matching within 0.01 of the minimum picks the closest cat; when several are equally
            // close, the first in list order wins.
            cat = catFiltered.First(x => Mathf.Abs((x.GetPosition - whoAsks.GetPosition).sqrMagnitude - minDistance) < 0.01f);
        }

        return cat;
    }

    public void MergeStartHandler(Cat cat, Vector3 position)
    {
        // The merge result is the next id in the current universe; the new cat data is saved now
        // and shown later.
        int nextCatId = cat.GetId + 1;
        CatDBItem newCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, nextCatId);
        bool isNewCatIsLastInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, (CatDBItem)newCatInfo);

        // The last cat of a universe spawns at the zone centre; any other result spawns where the
        // merge happened.
        CatItem catItem = PlayerData.PlayerResourcesData.CreateNewCatItem(nextCatId, newCatInfo.IdRegion, isNewCatIsLastInUniverse == false ? position : (Vector3)CatsLifeZone.GetCenterOfZone, true);
        if (isNewCatIsLastInUniverse == true)
        {
            // Only the first copy of the universe's last cat is added as a cat; later copies just
            // register in their region through AddNewCatInRegion.
            if (PlayerData.PlayerResourcesData.GetCountCatsById(nextCatId) == 0)
            {
                PlayerData.PlayerResourcesData.AddNewCat(catItem);
            }
            else
            {
                PlayerData.PlayerProgressData.AddNewCatInRegion(newCatInfo.IdRegion);
            }
        }
        else
        {
            PlayerData.PlayerResourcesData.AddNewCat(catItem);
        }

        // A new subscription is added on every merge start, and it captures this merge's catItem
        // and newCatInfo.
        cat.MergeEndEvent += () =>
        {
            MergeCloudObjectScript cloud = MergeCloudObjectsPool.GetMergeCloud();
            cloud.Show((Vector3)catItem.Position, newCatInfo.ScaleFactor * Vector3.one);

            float randValue = UnityEngine.Random.Range(0f, 1f);
            float numberOfDiamodns = (nextCatId / (float)CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) + 0.1f) * 0.35f;
            ShowCat(catItem, true);

            for (int i = 0; i < 1; i++)
            {
                Spark spark = SparkObjectPool.GetSpark();
                if (spark == null)
                    continue;
                spark.GetTransform.position = ((Vector3)catItem.Position).SetY(catItem.Position.y + 0.5f);
                // The spark starts 0.5 above the new cat and aims at a random point within ±1 in x
                // and 0 to 1.8 above it in y.
                spark.StartMoveFromCatAndJumpToProgress(new Vector2(UnityEngine.Random.Range(catItem.Position.x - 1, catItem.Position.x + 1), UnityEngine.Random.Range(catItem.Position.y, catItem.Position.y + 1.8f)), 0.7f);
            }

            if (CatsMergedEvent == null)
                return;

            countMergedCats++;

            CatsMergedEvent.Invoke(countMergedCats);
        };
    }
}
