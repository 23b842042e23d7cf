/*
 * Automatically merges two identical cats on a timer once the Magnet improvement is bought and
 * switched on. TimeController's update event counts down, fills the button's bar and calls
 * StartMerge at zero. In region 0 it takes a live pair from CatController, freezes their AI and
 * tweens both to a random magnet point, then kills them and spawns the next cat. In other regions
 * it merges two stored cat items with the same id at once. canUseMagnet pauses the countdown while
 * a merge runs. A region change during the tween finishes the merge from saved data.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System;

public class MagnetController : MonoBehaviour
{
    private static MagnetController instance;

    [SerializeField]
    float animationTime = 1;
    [SerializeField]
    ButtonSwitcher magnetButton;
    [SerializeField]
    CatController catController;
    [SerializeField]
    Transform magnetObject;
    [SerializeField]
    SoundName mergeMagnetSound;

    FillImageBar magnetFillStatus;
    /// <summary>
    /// Id of the cat a merge produces, always one more than the merged cats' id.
    /// </summary>
    int newCatId;
    Vector3 newPosition;
    Sequence mergingSequences;
    Cat cat1, cat2;
    /// <summary>
    /// Saved data of the live pair, used to remove them from player data if a region change
    /// interrupts the tween.
    /// </summary>
    CatItem saveCatItem1, saveCatItem2;
    /// <summary>
    /// False from the start of a merge until it completes, which pauses TimerTillMagnet.
    /// </summary>
    bool canUseMagnet = true;
    float timer;
    float fullTimer;

    ImprovementData improvementData;

    void Start()
    {
        magnetFillStatus = magnetButton.GetComponent<FillImageBar>();
        instance = this;

        // Handles a live merge interrupted by a region change. The tween is killed without
        // OnComplete, so the two saved cats are removed and the new cat is created here. The merge
        // is counted, but no cloud, spark or KillCat runs.
        GuiController.Instance.StartChangeRegionEvent += (value) =>
        {
            if (mergingSequences != null)
            {
                StopMergingProcess();
                PlayerData.PlayerResourcesData.RemoveCat(saveCatItem1);
                PlayerData.PlayerResourcesData.RemoveCat(saveCatItem2);
                CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);
                CreateNewCat(catInfo);
                MergeScaleController.AddMerge();
                magnetObject.gameObject.SetActive(false);
                canUseMagnet = true;
            }
        };

        TimeController.Instance.OnUpdateEvent += TimerTillMagnet;
        SetTimerToNewValue();

        improvementData = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.Magnet);

        Refresh(false);
    }

    public static void StartMergeTest()
    {
        instance.StartMerge();
    }

    [ContextMenu("StartMerge")]
    public bool StartMerge()
    {
        bool result = false;

        cat1 = cat2 = null;
        saveCatItem1 = saveCatItem2 = null;

        if (PlayerData.ActualRegion == 0 && !GameController.Instance.IsChangingRegion)
        {
            catController.GetPairForMerge(ref cat1, ref cat2);
            // With no matching pair on the field, this returns false, so the timer stays expired
            // and a merge is retried on the next update.
            if (cat1 == null)
                return result;
            var nextCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, cat1.GetId + 1);
            var curCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, cat1.GetId);

            // Refuses a merge whose result would belong to another region that is already full,
            // leaving the pair untouched.
            if (nextCat.IdRegion != curCat.IdRegion && GameHelper.IsRegionFull(nextCat.IdRegion))
                return result;

            canUseMagnet = false;

            cat1.SetNewCatAI(TypeAI.PassiveBehaviour);
            cat2.SetNewCatAI(TypeAI.PassiveBehaviour);

            saveCatItem1 = cat1.GetSavesCatItem;
            saveCatItem2 = cat2.GetSavesCatItem;

            newCatId = cat1.GetId + 1;

            cat1.SetCatAsMergining();
            cat2.SetCatAsMergining();

            // The chained assignment stores one random point as both the magnet position and the
            // new cat's position.
            magnetObject.position = newPosition = CatsLifeZone.GetRandomVector2;
            StartMergingProcess();
            magnetObject.gameObject.SetActive(true);

            result = true;
        }
        else
        {
            // Stored cats in region 0, grouped by id, keeping only ids held at least twice, in
            // random order so different pairs get chosen over time.
            System.Linq.IOrderedEnumerable<IGrouping<int, CatItem>> abacus = null;
            try
            {
                abacus = PlayerData.PlayerResourcesData.GetCatsInRegion(0)
                .GroupBy(x => x.Id)
                .Where(x => x.Count() >= 2)
                .OrderBy(x => UnityEngine.Random.value);
            }
            catch
            {
                
            }
            // Nothing can be merged when the query could not be built.
            if(abacus == null)
                           return result;
            
            foreach (IGrouping<int, CatItem> sameCats in abacus)
            {
                if(sameCats.Count() >= 2)
                {
                    var sameCatsArray = sameCats.ToArray();

                    var nextCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, sameCatsArray[0].Id + 1);
                    var curCat = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, sameCatsArray[0].Id);

                    // Unlike the field branch, this check sits inside the loop, and a full next
                    // region ends the whole search with false instead of trying another group.
                    if (nextCat.IdRegion != curCat.IdRegion && GameHelper.IsRegionFull(nextCat.IdRegion))
                        return result;

                    canUseMagnet = false;

                    newCatId = sameCatsArray[0].Id + 1;
                    newPosition = CatsLifeZone.GetRandomVector2;

                    // Removes the group's first two items from player data; no movement animation
                    // runs in this branch.
                    PlayerData.PlayerResourcesData.RemoveCat(sameCatsArray[0]);
                    PlayerData.PlayerResourcesData.RemoveCat(sameCatsArray[1]);

                    // In region 1, ids of 6 and above go through CatsMerged, which also shows the
                    // cat with cloud and spark effects. Otherwise the item is only created in
                    // player data.
                    if (PlayerData.ActualRegion == 1 && newCatId >= 6)
                    {
                        CatsMerged();
                    }
                    else
                    {
                        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);
                        CreateNewCat(catInfo);
                    }

                    // Counts the merge and re-enables the magnet after animationTime, the same
                    // delay the field animation takes.
                    DOVirtual.DelayedCall(animationTime, () =>
                     {
                         MergeScaleController.AddMerge();
                         canUseMagnet = true;
                     });

                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Moves both cats' X and Y toward the magnet position over animationTime. The Join calls make
    /// all four tweens run at the same time.
    /// </summary>
    private void StartMergingProcess()
    {
        SoundController.Play2D(mergeMagnetSound);

        mergingSequences = DOTween.Sequence();
        mergingSequences.Append(cat1.transform.DOLocalMoveX(magnetObject.position.x, animationTime, false).SetEase(Ease.Linear));
        mergingSequences.Join(cat1.transform.DOLocalMoveY(magnetObject.position.y, animationTime, false).SetEase(Ease.Linear));
        mergingSequences.Join(cat2.transform.DOLocalMoveX(magnetObject.position.x, animationTime, false).SetEase(Ease.Linear));
        mergingSequences.Join(cat2.transform.DOLocalMoveY(magnetObject.position.y, animationTime, false).SetEase(Ease.Linear));
        // On completion, the live cats are removed and replaced by the merged cat, and the
        // countdown may run again.
        mergingSequences.OnComplete(() =>
        {
            cat1.KillCat();
            cat2.KillCat();
            CatsMerged();
            mergingSequences = null;
            canUseMagnet = true;
        });
    }

    /// <summary>
    /// Returns at once when no merge is running. Kill(false) skips OnComplete, so the caller has to
    /// finish the merge itself.
    /// </summary>
    private void StopMergingProcess()
    {
        if (mergingSequences == null)
            return;

        mergingSequences.Kill(false);
        mergingSequences = null;
    }

    /// <summary>
    /// Creates and shows the merged cat, hides the magnet and plays a cloud scaled to the cat. The
    /// spark starts 0.5 above the cat and moves over 0.7 seconds to a random point up to 1 unit
    /// left or right and up to 1.8 above the cat. The spark is skipped when the pool returns none.
    /// </summary>
    private void CatsMerged()
    {
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, newCatId);
        CatItem catItem = CreateNewCat(catInfo);

        var cloud = MergeCloudObjectsPool.GetMergeCloud();
        cloud.Show(catItem.Position, catInfo.ScaleFactor * Vector3.one);

        catController.ShowCat(catItem, true, false);
        magnetObject.gameObject.SetActive(false);

        var sparkObject = SparkObjectPool.GetSpark();
        if (sparkObject == null) { return; }

        sparkObject.GetTransform.position = catItem.Position.SetY(catItem.Position.y + 0.5f);

        sparkObject.StartMoveFromCatAndJumpToProgress(
            new Vector2(UnityEngine.Random.Range(catItem.Position.x - 1, catItem.Position.x + 1), UnityEngine.Random.Range(catItem.Position.y, catItem.Position.y + 1.8f)),
            0.7f);
    }

    /// <summary>
    /// The last cat of a universe is placed at the zone centre. If that cat already exists,
    /// AddNewCatInRegion is called instead of adding a second item. Any other cat is added at
    /// newPosition. The created item is returned in every case.
    /// </summary>
    private CatItem CreateNewCat(CatDBItem catDbItem)
    {
        bool isLastCat = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, catDbItem);

        CatItem catItem = PlayerData.PlayerResourcesData.CreateNewCatItem(newCatId, catDbItem.IdRegion, (!isLastCat) ? newPosition : CatsLifeZone.GetCenterOfZone, true);
        if (isLastCat)
        {
            if (PlayerData.PlayerResourcesData.GetCountCatsById(newCatId) == 0)
            {
                PlayerData.PlayerResourcesData.AddNewCat(catItem);
            }
            else PlayerData.PlayerProgressData.AddNewCatInRegion(catDbItem.IdRegion);
        }
        else
        {
            PlayerData.PlayerResourcesData.AddNewCat(catItem);
        }
        return catItem;
    }

    void SetTimerToNewValue()
    {
        // Reads the current Magnet level each time, so an upgrade changes the next interval.
        timer = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.Magnet, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.Magnet).Level).Value;
        fullTimer = timer;
    }

    void TimerTillMagnet()
    {
        // Also guards against a missing GameController and, below, a missing improvementData,
        // which is only set in Start.
        if (GameController.Instance == null || GameController.Instance.IsGamePaused)
            return;

        if (!canUseMagnet)
            return;

        if (improvementData == null)
            return;
        if (!improvementData.IsBoughtForUsing)
            return;
        if(!improvementData.IsActive)
            return;

        timer -= Time.deltaTime;
        // For example, with fullTimer 8 and 2 seconds left, the bar shows 1 - 0.25 = 0.75.
        magnetFillStatus.SetFill(1 - timer / fullTimer);
        if (timer <= 0)
        {
            // A failed merge leaves the timer expired, so StartMerge is tried again on every
            // update until it succeeds.
            if(StartMerge())
            {
                SetTimerToNewValue();
            }
        }
    }

    public static void Refresh(bool sendEvent = false)
    {
        // Hides the button until the improvement is bought, and shows its on or off state; Switch
        // passes true for sendEvent.
        instance.magnetButton.gameObject.SetActive(instance.improvementData.IsBoughtForUsing);
        instance.magnetButton.Switch(instance.improvementData.IsActive, "magnet", sendEvent);
    }

    public void Switch()
    {
        improvementData.IsActive = !improvementData.IsActive;
        Refresh(true);
    }
}
