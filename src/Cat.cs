/*
 * A merge-game creature built from a saved CatItem by BecomeNewCat: it moves under a CatAI,
 * produces coins when tapped, and merges with a partner found through FindPairFunc when tapped or
 * dropped. Tap streaks are static and shared by all cats. The tenth tap in a streak on one cat
 * starts a five-second doubling effect, and two seconds without a tap resets the streak. A cat
 * from a region other than PlayerData.ActualRegion either flies to its region button or stays
 * inert. Hiding, killing and teleporting all end by invoking KillMeAction. Init must run before
 * BecomeNewCat.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Cat : MonoBehaviour
{
    /// <summary>
    /// These statics are shared by every Cat: the tap count, the unique id of the cat being tapped,
    /// the two-second idle reset timer, the number of merges in flight, and the streak multiplier.
    /// </summary>
    private static int countCatClick;
    private static int idClickingCat;
    private static Tween tweenWaitForReset;
    private static int activeMergeProcess;
    private static int multiplier = 1;

	public event Action<Cat, Vector3> MergeStartEvent;
	public event Action MergeEndEvent;
	public event Action CatHidEvent;

	public Action<Cat> StartX2EffectEvent;
    public Action<Cat> KillMeAction;
    /// <summary>
    /// Returns a merge partner or null; when it is left unassigned, the cat never merges.
    /// </summary>
    public Func<Cat, Cat> FindPairFunc;

    public CatItem GetSavesCatItem
    {
        get
        {
            return savesCatItem;
        }
    }

    public string GetCreatureName
    {
	    get
	    {
		    return actualCatInfo.Name;
	    }
    }

    public TypeAI GetTypeAI
    {
	    get
	    {
		    // Returns None when there is no AI, as before BecomeNewCat, after HideCat, or for a
		    // cat left outside its region.
		    if (catAI == null)
		    {
			    return TypeAI.None;
		    }

		    return catAI.GetTypeAI;
	    }
    }

    private CatItem savesCatItem;
    private CatDBItem actualCatInfo;

    [SerializeField]
    private CatsRenderingLogic catsRenderingLogic;
    [SerializeField]
    private CatTapDragLogic catTapDragLogic;
    [SerializeField]
    private CircleCollider2D collider;

    private CatMoneyGeneratorLogic catMoneyGeneratorLogic;

    private CatAI catAI;

    [Header("Sounds")]
    [SerializeField]
    private SoundName catClickSound;
    [SerializeField]
    private SoundName catAfterMergeSound;

    #region getters
    public int GetId
    {
        get
        {
            return savesCatItem.Id;
		}
	}

	public int GetUniqueId
	{
		get
		{ 
			return savesCatItem.UniqueId;
		}
	}

    public Vector2 GetPosition
    {
        get
        {
            return myTransform.localPosition;
        }
    }

    public bool IsMergingCat
    {
        get
        {
            return isMergingCat;
        }
    }

    #endregion

	private bool isLastCatInUniverse;
	private bool isMergingCat;

	private Transform myTransform;
	private Tween x2EffectTimer;

    public void Init()
    {
        myTransform = transform;

        catsRenderingLogic.Init();
        catsRenderingLogic.ChangedPositionEvent += () =>
        {
            // Guarded because HideCat and teleporting set the saved item to null while the
            // renderer can still report moves.
            if (savesCatItem != null)
            {
                savesCatItem.Position = myTransform.localPosition;
            }
        };

        catTapDragLogic.Init();
        catTapDragLogic.ClickEvent += () =>
        {
            SoundController.Play2D(catClickSound);
        };
    }

    /// <summary>
    /// A tap on a different cat restarts the streak. For example, ten quick taps on one cat bring
    /// the count to 10 while the multiplier is 1, so StartX2Effect runs and the multiplier becomes
    /// 2.
    /// </summary>
    private void CheckClickMechanics()
    {
        if(idClickingCat != savesCatItem.UniqueId)
        {
            idClickingCat = savesCatItem.UniqueId;
            ResetClickMechanics();
        }

        countCatClick++;
        RefreshProgressOfTapping();

        if (countCatClick % 10 == 0)
        {
            if(multiplier == 1)
            {
                StartX2Effect();
            }
            multiplier++;
        }

        PlayerData.PlayerStatisticData.CountGlobalTappedCats += 1;

		if (tweenWaitForReset != null) tweenWaitForReset.Kill();
		// Each tap kills the pending reset and schedules a new one two seconds later, so the
		// streak survives only while the gaps between taps stay under two seconds.
		tweenWaitForReset = DOVirtual.DelayedCall(2f, ResetClickMechanics, false);
	}

    private void StartX2Effect()
    {
        // The effect does not stack; a tenth tap during an active effect changes nothing here.
        if (catMoneyGeneratorLogic.IsX2Effect)
        {
            return;
        }

        PlayerData.PlayerStatisticData.CountGotX2Effect += 1;

	    StartX2EffectEvent?.Invoke(this);

        catMoneyGeneratorLogic.IsX2Effect = true;
        StopShowProgressOfTapping();

	    x2EffectTimer = DOVirtual.DelayedCall(5f, StopX2Effect);
    }

    private void StopX2Effect()
    {
        // The streak is reset only if this cat is still the one being tapped, so a streak already
        // moved to another cat is left alone.
        if (idClickingCat == savesCatItem?.UniqueId) ResetClickMechanics();

		catMoneyGeneratorLogic.IsX2Effect = false;

	    if (x2EffectTimer != null)
	    {
		    x2EffectTimer.Kill();
		    x2EffectTimer = null;
	    }
    }

    public void StartShowProgressOfTapping()
    {
    }

    public void StopShowProgressOfTapping()
    {
    }

    public void RefreshProgressOfTapping()
    {
    }

    private void ResetClickMechanics()
    {
        countCatClick = 0;
        RefreshProgressOfTapping();
        multiplier = 1;
    }

    /// <summary>
    /// Removes every handler SetNewCatAI added before disposing, so the old AI no longer pauses,
    /// resumes or produces coins. Removing a handler that was never added does nothing.
    /// </summary>
    private void DisposeOldAILogic()
    {
        if(catAI != null)
        {
	        catTapDragLogic.StartDragEvent -= catAI.Pause;
			catTapDragLogic.DragEvent -= catAI.Pause;
	        catTapDragLogic.EndDragEvent -= catAI.Resume;
	        

            catAI.CatGivesCoinEvent -= GenerateCoin;
            catAI.CatGivesCoinEvent -= catAI.Resume;
            catAI.Dispose();
            catAI = null;
        }
    }

    public void SetNewCatAI(TypeAI typeAI)
    {
        DisposeOldAILogic();
        catAI = new CatAI(myTransform, typeAI);

	    catAI.CatGivesCoinEvent += GenerateCoin;
		// Each coin event also resumes the AI, undoing the pause from OnCatClickHandler.
		catAI.CatGivesCoinEvent += catAI.Resume;

        // The last cat in a universe can't be dragged, so it never needs drag pausing.
        if (!isLastCatInUniverse)
        {
	        catTapDragLogic.DragEvent += catAI.Pause;
			catTapDragLogic.EndDragEvent += catAI.Resume;
			catTapDragLogic.StartDragEvent += catAI.Pause;
        }

	    catAI.StartAI();
    }

	private void TurnOffCatTapDragLogic()
	{
		catTapDragLogic.SetDraggable(false);
        catTapDragLogic.ClickEvent -= OnCatClickHandler;
        catTapDragLogic.ClickEvent -= CatWantToFindPair;
        catTapDragLogic.EndDragEvent -= CatWantToFindPair;
        catTapDragLogic.EndDragEvent -= OnCatClickHandler;
    }

    /// <summary>
    /// Every cat reacts to taps and drops with coins, but only a cat that is not the last one is
    /// draggable and looks for a pair. Handlers are added again on each call, so each call must be
    /// matched by TurnOffCatTapDragLogic.
    /// </summary>
    private void TurnOnCatTapDragLogic()
    {
	    if (isLastCatInUniverse)
	    {
		    catTapDragLogic.SetDraggable(false);
	    }
	    else
	    {
			catTapDragLogic.SetDraggable(true);
			catTapDragLogic.ClickEvent += CatWantToFindPair;
			catTapDragLogic.EndDragEvent += CatWantToFindPair;


		}

		catTapDragLogic.ClickEvent += OnCatClickHandler;
		catTapDragLogic.EndDragEvent += OnCatClickHandler;
    }

    public void BecomeNewCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false)
    {
		savesCatItem = catItem;

	    // A unique id of -1 or 0 counts as unassigned and is replaced with a fresh one.
	    if (savesCatItem.UniqueId == -1 || savesCatItem.UniqueId == 0)
	    {
		    savesCatItem.UniqueId = PlayerData.PlayerResourcesData.GetNewUniqueIdOfCat;
	    }

		actualCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, savesCatItem.Id);
	    isLastCatInUniverse = CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo);

	    SetCatAsNotMergining();

        myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor;
		myTransform.localPosition = savesCatItem.Position;

		catsRenderingLogic.enabled = true;

		catsRenderingLogic.ShowCat();
		catsRenderingLogic.CatSprite = actualCatInfo.CatSprite;
		catsRenderingLogic.VisibleLight = false;
		catsRenderingLogic.VisibleShadow = !isLastCatInUniverse;

		catMoneyGeneratorLogic = new CatMoneyGeneratorLogic(actualCatInfo);

		if (spawnDiamond)
		{
			catMoneyGeneratorLogic.GenerateDiamond(collider.bounds.min, collider.bounds.max, true);
		}

		if (withPlaySound)
		{
			SoundController.Play2D(catAfterMergeSound);
		}

	    PlayerData.PlayerProgressData.CatIsAppeared(savesCatItem.Id);
		catsRenderingLogic.VisibleText = isLastCatInUniverse;

		// A cat outside the current region gets no money generator, AI or tap handlers. If its
		// light was already shown it flies to its region button; otherwise it stays locked with
		// its collider off.
		if (!IsCatOnItsRegion)
	    {
            if (isLastCatInUniverse)
            {
                // The last cat in a universe is shown at half scale and without its text while it
                // is away from its region.
                myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor / 2f;
                catsRenderingLogic.VisibleText = false;
            }
            
	        catMoneyGeneratorLogic.Dispose();
	        catMoneyGeneratorLogic = null;

			if (savesCatItem.IsShowedLight)
		    {
			    StartTeleportingCat();
		    }
		    else
		    {
			    SetCatAsMergining();
		    }

			return;
	    }
		
	    if (isLastCatInUniverse)
	    {
		    catsRenderingLogic.LevelText =
			    PlayerData.PlayerProgressData.GetCountOpenedCatsInRegion(actualCatInfo.IdRegion).ToString();
		    catsRenderingLogic.VisibleText = true;
        }

        myTransform.GetChild(0).localRotation = Quaternion.Euler(Vector3.zero);

        // The last cat flies away, and every other cat jumps and flies.
        TypeAI typeAI = isLastCatInUniverse ? TypeAI.FlyAway : TypeAI.JumpAndFly;
	    SetNewCatAI(typeAI);

		TurnOnCatTapDragLogic();
	}

	public void HideCat(float timeHidding = 0.5f, bool withAnim = false)
	{
        // DisposeOldAILogic nulls catAI, so a null AI marks an already hidden cat. A cat left
        // inert outside its region also has no AI, so this returns for it too.
        if (catAI == null)
        {
            //already hided
            return;
        }

		// Runs before the saved item is cleared because StopX2Effect compares its unique id.
		StopX2Effect();
		savesCatItem = null;
		SetCatAsMergining();

		TurnOffCatTapDragLogic();
		DisposeOldAILogic();

		catMoneyGeneratorLogic.Dispose();
	    catMoneyGeneratorLogic = null;

	    // Only the animated path raises CatHidEvent, after the fade; otherwise KillMeAction runs
	    // at once.
	    if (withAnim)
	    {
		    catsRenderingLogic.HideCat(timeHidding, () =>
		    {
			    KillMeAction?.Invoke(this);
				CatHidEvent?.Invoke();
			});
	    }
	    else
		{
			KillMeAction?.Invoke(this);
		}
	}

	/// <summary>
	/// The IsShowedLight flag lives in the saved item, so the light is turned on only once. A cat
	/// in its own region just lights up, and a cat elsewhere teleports.
	/// </summary>
	public void StartLighting()
	{
		if (savesCatItem.IsShowedLight)
		{
			return;
		}

		catsRenderingLogic.VisibleLight = true;
		savesCatItem.IsShowedLight = true;

		if (IsCatOnItsRegion)
		{
			return;
		}

        if (isLastCatInUniverse)
        {
            myTransform.localScale = Vector3.one * actualCatInfo.ScaleFactor / 2f;
            catsRenderingLogic.VisibleText = false;
        }

		StartTeleportingCat();
    }

    private void GenerateCoin()
    {
        //first universe logic
		if (PlayerData.PlayerProgressData.GetCountOpenedCats() >= 3 || 
            PlayerData.PlayerProgressData.GetLevelUniversity(0) != 0)
        {
            if(catMoneyGeneratorLogic != null)
            {
                catMoneyGeneratorLogic.GenerateCoin(collider.bounds.min, collider.bounds.max);
            }
        }
    }

	private void StartTeleportingCat()
	{
		SetCatAsMergining();

		// Disabling the renderer component stops its per-frame callbacks during the flight.
		catsRenderingLogic.enabled = false;

		float period = 1;
		// The fade takes 0.9 seconds, so the cat is fully faded before the 1 second move and
		// shrink finish.
		catsRenderingLogic.HideCat(period * 0.9f);

		Sequence sequence = DOTween.Sequence();

		catsRenderingLogic.VisibleLight = true;

		Vector3 regionButtonPosition =
			GuiController.Instance.MainGameWindow.GetRegionButtonsController.GetRegionButtons()[actualCatInfo.IdRegion].transform.
				position;
		sequence.Append(myTransform.DOMove(regionButtonPosition, period).SetEase(Ease.Linear));
		// The target is half of the scale read when the sequence is built.
		sequence.Join(myTransform.DOScale(transform.localScale / 2f, period).SetEase(Ease.Linear));
		sequence.OnComplete(() =>
		{
			savesCatItem = null;

			KillMeAction?.Invoke(this);
		});
	}

	/// <summary>
	/// Runs on both taps and drops. The coin handlers GenerateCoin and Resume are wired in
	/// SetNewCatAI.
	/// </summary>
	private void OnCatClickHandler()
    {
	    if (!isLastCatInUniverse)
	    {
			catAI.Pause();
		}
        
        catAI.StartGiveCoinAnimate();
        CheckClickMechanics();
    }

    #region Merge Logic

    private bool IsCatOnItsRegion => PlayerData.ActualRegion == actualCatInfo.IdRegion;

	public void SetCatAsMergining()
	{
		isMergingCat = true;
		collider.enabled = false;
	}

	public void SetCatAsNotMergining()
	{
		isMergingCat = false;
		collider.enabled = true;
	}

	private void CatWantToFindPair()
	{
		if (isMergingCat)
		{
			return;
		}

		if (FindPairFunc == null)
		{
			return;
		}

		Cat pairCat = FindPairFunc(this);

		if(pairCat == null)
		{
			return;
		}

	    // The merge result is the next id. If that cat belongs to another region that is full, a
	    // no-room popup opens and the merge stops before either cat is locked.
	    CatDBItem nextCatInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, GetId + 1);
	    if (nextCatInfo.IdRegion != actualCatInfo.IdRegion && GameHelper.IsRegionFull(nextCatInfo.IdRegion))
		{
		    GuiController.Instance.OpenNoRoomPopup(GetId + 1, false);
		    return;
	    }

		pairCat.SetCatAsMergining();
		SetCatAsMergining();

		Vector2 centerPosition = (GetPosition + pairCat.GetPosition) / 2;
		// The time grows with squared distance: cats 2 units apart with ScaleFactor 1 give 4 /
		// 14.492754 * 0.5, about 0.14 seconds.
		float time = (GetPosition - pairCat.GetPosition).sqrMagnitude / (14.492754f * actualCatInfo.ScaleFactor) * 0.5f;

		BlockPossibleToChangeRegion();

		MergeStartEvent?.Invoke(this, centerPosition);

		// Both cats move to the midpoint, but only this one gets MergeComplite, so the sound and
		// end event happen once.
		pairCat.GoToPositionAndDie(centerPosition, time);
		GoToPositionAndDie(centerPosition, time, MergeComplite);
	}

	public void KillCat()
	{
		PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);
		HideCat();
	}

	public void GoToPositionAndDie(Vector2 position, float time, Action callback = null)
	{
		// The saved data loses the cat as soon as the move starts, before the animation ends.
		PlayerData.PlayerResourcesData.RemoveCat(savesCatItem);

		Sequence sequence = DOTween.Sequence();
		sequence.Append(myTransform.DOLocalMoveX(position.x, time));
		sequence.Join(myTransform.DOLocalMoveY(position.y, time));
		sequence.OnComplete(() =>
		{
			// The callback runs before KillCat, so MergeEndEvent fires while the cat still holds
			// its item.
			callback?.Invoke();

			KillCat();
		});
	}

	private void MergeComplite()
	{
		SoundController.Play2D(catAfterMergeSound);

		MergeEndEvent?.Invoke();

		// Clearing the event makes each subscription one-shot.
		MergeEndEvent = null;

		UnblockPossibleToChangeRegion();
	}

	private void BlockPossibleToChangeRegion()
	{
		activeMergeProcess++;
		GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = false;
	}

	private void UnblockPossibleToChangeRegion()
	{
		// With two merges in flight the counter is 2, so the first completion leaves the buttons
		// locked and only the second brings it to 0 and unlocks them.
		activeMergeProcess--;

		if (activeMergeProcess == 0)
		{
			GuiController.Instance.MainGameWindow.CanClickOnRegionButtons = true;
		}
	}

	#endregion
}
