/*
 * Automatically opens a capsule on a timer once the AutoBurstBubble improvement is bought and
 * switched on. TimeController's update event counts the timer down and fills the button's bar. At
 * zero, StartBurstBubbble takes one of two paths. In region 0, when no region change is under way,
 * it animates a pin over a random capsule and opens that capsule when the tween ends. Otherwise it
 * turns a stored capsule item straight into a cat. Start must run before the static Refresh,
 * because Refresh reads the instance that Start sets.
 */
using UnityEngine;
using DG.Tweening;

public class AutoBurstBubbleController : MonoBehaviour
{
    /// <summary>
    /// Set in Start and read by the static Refresh, so calling Refresh before Start throws on a
    /// null instance.
    /// </summary>
    private static AutoBurstBubbleController instance;

    [SerializeField]
    private CatController catController;
    [SerializeField]
    private CapsuleController capsuleController;
    [SerializeField]
    private StoreBoxesController storeBoxesController;
    [SerializeField]
    private ButtonSwitcher autoBurstBubbleButton;
    [SerializeField]
    private Transform pinObject;

    private CreateGameItemsLogic createGameItemsLogic;
    private FillImageBar autoBurstBubbleFillStatus;
    float timer;
    float fullTimer;
    ImprovementData improvementData;
    Sequence burstSequences;
    /// <summary>
    /// Added to the capsule's position so the pin appears up and to the left of it.
    /// </summary>
    Vector3 offset = new Vector3(-0.2f, 0.6f);
    float baseScalePin;
    Capsule capsuleForBurst;

    bool canUseAutoBurstBubble = true;

    private void Start()
    {
        // Saved so the tween can shrink the pin to half this size and back, and so the scale can
        // be restored after an interrupted burst.
        baseScalePin = pinObject.transform.localScale.x;
        createGameItemsLogic = new CreateGameItemsLogic(catController, capsuleController, storeBoxesController);
        autoBurstBubbleFillStatus = autoBurstBubbleButton.GetComponent<FillImageBar>();

        instance = this;
        GuiController.Instance.StartChangeRegionEvent += (value) =>
        {
            // A non-null sequence means a pin animation is running for capsuleForBurst. Killing it
            // without completing skips OpenCapsule, so the cat is created from that capsule's
            // index here instead, which keeps its content.
            if (burstSequences != null)
            {
                burstSequences.Kill(false);
                createGameItemsLogic.CreateCatFromCapsule(capsuleForBurst.GetIndexCapsule, Vector3.zero);
                pinObject.gameObject.SetActive(false);
                burstSequences = null;
                pinObject.transform.localScale = Vector3.one * baseScalePin;
            }
        };

        TimeController.Instance.OnUpdateEvent += TimerTillBurstBubble;
        SetTimerToNewValue();

        improvementData = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoBurstBubble);

        Refresh(false);
    }

    void SetTimerToNewValue()
    {
        // Reads the current level from player data each time, so a newly bought level takes effect
        // on the next cycle.
        timer = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.AutoBurstBubble, PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoBurstBubble).Level).Value;
        fullTimer = timer;
    }

    void TimerTillBurstBubble()
    {
        if (GameController.Instance.IsGamePaused)
            return;
        if (!improvementData.IsBoughtForUsing)
            return;
        if(!improvementData.IsActive)
            return;

        timer -= Time.deltaTime;
        // The fill rises from 0 to 1 as time runs out. For example, with fullTimer 10 and 2.5
        // seconds left, the bar shows 1 - 0.25 = 0.75.
        autoBurstBubbleFillStatus.SetFill(1 - timer / fullTimer);
        if (timer <= 0)
        {
            // If nothing could be opened, the timer stays at or below zero and a burst is retried
            // on every update.
            if(StartBurstBubbble())
            {
                SetTimerToNewValue();
            }
        }
    }

    public static void Refresh(bool sendEvent = false)
    {
        instance.autoBurstBubbleButton.gameObject.SetActive(instance.improvementData.IsBoughtForUsing);
        instance.autoBurstBubbleButton.Switch(instance.improvementData.IsActive, "AutoBurstBubble", sendEvent);
    }

    public void Switch()
    {
        improvementData.IsActive = !improvementData.IsActive;
        Refresh(true);
    }

    [ContextMenu("StartMerge")]
    public bool StartBurstBubbble()
    {
        bool result = false;

        if(PlayerData.ActualRegion == 0 && !GameController.Instance.IsChangingRegion)
        {
            capsuleForBurst = capsuleController.GetRandomCapsule();
            if (capsuleForBurst == null)
                return result;

            capsuleForBurst.BlockCapsule();

            pinObject.position = capsuleForBurst.transform.position + offset;

            StartBurstProcess();

            result = true;
        }
        else
        {
           
            CapsuleItem capsuleItem = PlayerData.PlayerResourcesData.GetRandomCapsuleItem();
            // Index -1 means the player holds no stored capsule item to open.
            if (capsuleItem.Index == -1)
            {
                result = false;
            }
            else
            {
                createGameItemsLogic.CreateCatFromCapsule(capsuleItem.Index, Vector3.zero);
                result = true;
            }
        }

        return result;
    }

    private void StartBurstProcess()
    {
        pinObject.gameObject.SetActive(true);

        burstSequences = DOTween.Sequence();
        burstSequences.AppendInterval(0.2f);
        burstSequences.Append(pinObject.DOScale(baseScalePin / 2, 0.4f).SetEase(Ease.Linear));
        burstSequences.Append(pinObject.DOScale(baseScalePin, 0.4f).SetEase(Ease.Linear));
        burstSequences.OnComplete(() =>
        {
            // Opens the blocked capsule only after the pin has shrunk and regrown, then hides and
            // resets the pin for the next burst.
            capsuleController.OpenCapsule(capsuleForBurst);
            pinObject.gameObject.SetActive(false);
            burstSequences = null;
            pinObject.transform.localScale = Vector3.one * baseScalePin;
        });
    }

}
