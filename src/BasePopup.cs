/*
 * Runs a stack of modal popups that share one screen blur. SafeShow pushes the popup onto a static
 * stack. The first popup tweens the blur from 0 to 1 and fades in only once that tween ends. A
 * later popup waits for any running blur tween, or fades in at once. Close fades out, and
 * OnCloseWindowComplete pops the stack and tweens the blur back to 0 once it is empty. Init must
 * run before SafeShow because it caches the CanvasGroup and skeletons and hooks the back button,
 * and Dispose undoes that hook.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

[RequireComponent(typeof(CanvasGroup))]
public class BasePopup : MonoBehaviour, IDisposable
{
    #region PopupsManage

    /// <summary>
    /// Shared by all popups in show order, so Peek is the topmost. SafeShow pushes and
    /// OnCloseWindowComplete pops, and its count decides when the blur starts and ends and which
    /// popup answers the back button.
    /// </summary>
    private static readonly Stack<BasePopup> stackPopups = new Stack<BasePopup>();

    public static int GetCountPopups
    {
        get
        {
            return stackPopups.Count;
        }
    }

    public static event Action<int> CountPopupsChangedEvent;

    private static DG.Tweening.Tweener blurTween;
    /// <summary>
    /// Completion callback shared by the blur-in and blur-out tweens. It raises BlurChangedEvent so
    /// waiting popups run Show, and each Show unsubscribes itself. It then clears blurTween so
    /// later SafeShow calls show at once.
    /// </summary>
    private static TweenCallback onChageBlurComplite = () =>
    {
        if (BlurChangedEvent != null)
            BlurChangedEvent();

        blurTween = null;
    };
    /// <summary>
    /// Built lazily once and reused by both blur directions; it forwards each tween value to
    /// BlurManager.SetBlur.
    /// </summary>
    private static TweenCallback<float> onUpdateBlurChage;
    public static event Action BlurChangedEvent;

    #endregion
    [SerializeField]
    protected Ease EasyShow = Ease.Linear;
    [SerializeField]
    protected Ease EasyClose = Ease.Linear;

    protected float AnimTimeAppear = 0.3f;
    protected float AnimTimeDisappear = 0.3f;

    public event Action YesEvent;

    public event Action NoEvent;

    public event Action OpenedEvent;

    public event Action<BasePopup> ClosedEvent;

    [Header("Animation settings")]
    [SerializeField]
    protected RectTransform PopupWindowParentRectTransform;
    [SerializeField]
    protected RectTransform PopupWindowRectTransform;
    private SkeletonAnimation[] skeletonAnimations;

    /// <summary>
    /// Leaves the popup hidden, transparent and not blocking input until SafeShow. The back-press
    /// subscription stays until Dispose is called.
    /// </summary>
    public void Init(RectTransform parentRectTransform)
    {
        if (PopupWindowParentRectTransform != null)
            UIHeightCorrector.CorrectPanelSize(PopupWindowParentRectTransform);

        Cg = GetComponent<CanvasGroup>();
        skeletonAnimations = GetComponentsInChildren<SkeletonAnimation>();

        Cg.alpha = 0;
        Cg.blocksRaycasts = false;
        gameObject.SetActive(false);
        this.parentRectTransform = parentRectTransform;
        BackPressHandler.BackPressEvent += OnBackPress;
        Init();
    }

    private void OnBackPress()
    {
        // With two or more popups open, only the top one reacts. The popup must also be fully
        // open, meaning active, blocking and interactable, so presses during a fade are ignored.
        if (GetCountPopups > 1 && stackPopups.Peek() != this) return;
        if (!gameObject.activeInHierarchy) return;
        if (!Cg.blocksRaycasts) return;
        if (!Cg.interactable) return;
        PressNo();
    }

    public void SafeShow()
    {
        // An active popup is ignored here, so a second call does not push it twice.
        if (gameObject.activeInHierarchy) return;
        // The popup blocks clicks to what lies behind it but stays non-interactive until
        // OnOpenWindowComplete, so its own buttons and the back press do nothing while it fades
        // in.
        Cg.blocksRaycasts = true;
        Cg.interactable = false;
        gameObject.SetActive(true);

        stackPopups.Push(this);

        if (CountPopupsChangedEvent != null)
            CountPopupsChangedEvent(GetCountPopups);

        // For the first popup, any running blur tween is killed and the blur restarts from 0 to 1
        // over 0.3 s. SetUpdate(true) makes it ignore time scale. Show is deferred until the blur
        // finishes.
        if (GetCountPopups == 1)
        {
            if (blurTween != null)
                blurTween.Kill();

            float from = 0;
            float to = 1;
            float time = 0.3f;

            if (onUpdateBlurChage == null)
                onUpdateBlurChage = (value) => BlurManager.SetBlur(value);

            blurTween = DOVirtual.Float(from, to, time, onUpdateBlurChage).SetUpdate(true).OnComplete(onChageBlurComplite);

            BlurChangedEvent += Show;
        }
        else
        {
            // A later popup that opens while a blur tween is still running waits for it; otherwise
            // it shows immediately.
            if (blurTween != null)
            {
                BlurChangedEvent += Show;
            }
            else
            {
                Show();
            }
        }
    }

    protected CanvasGroup Cg;
    protected RectTransform parentRectTransform;

    protected virtual void Init()
    {

    }

    protected virtual void Show()
    {
        // Unsubscribing stops a later blur completion from showing this popup again.
        BlurChangedEvent -= Show;

        // The skeleton alpha tween has no SetUpdate(true), so it runs on scaled time, while the
        // CanvasGroup fade below does not.
        DOVirtual.Float(0, 1, AnimTimeAppear, (value) =>
        {
            foreach (var anim in skeletonAnimations)
            {
                anim.skeleton.SetColor(Color.white.SetAlpha(value));
            }
        });

        Cg.DOFade(1, AnimTimeAppear).SetUpdate(true).OnComplete(OnOpenWindowComplete);
    }

    public virtual void Close()
    {
        if (!gameObject.activeInHierarchy) return;
        // Disabling interaction at once also makes OnBackPress ignore the popup during the
        // fade-out.
        Cg.blocksRaycasts = true;
        Cg.interactable = false;

        DOVirtual.Float(1, 0, AnimTimeDisappear, (value) =>
        {
            foreach (var anim in skeletonAnimations)
            {
                anim.skeleton.SetColor(Color.white.SetAlpha(value));
            }
        });

        Cg.DOFade(0, AnimTimeDisappear).SetUpdate(true).OnComplete(OnCloseWindowComplete);
    }

    protected virtual void OnOpenWindowComplete()
    {
        Cg.blocksRaycasts = true;
        Cg.interactable = true;

        if (OpenedEvent != null)
            OpenedEvent();

        // Cleared after firing, so listeners run for a single opening only.
        OpenedEvent = null;
    }

    protected virtual void OnCloseWindowComplete()
    {
        if (ClosedEvent != null)
            ClosedEvent(this);

        ClosedEvent = null;

        gameObject.SetActive(false);

        // Pop removes the top entry of the shared stack.
        stackPopups.Pop();

        if (CountPopupsChangedEvent != null)
            CountPopupsChangedEvent(GetCountPopups);

        // The blur is removed only when the last popup has closed, fading from 1 to 0 over 0.3 s.
        if (GetCountPopups != 0) return;

        if (blurTween != null)
            blurTween.Kill();

        float from = 1;
        float to = 0;
        float time = 0.3f;

        if (onUpdateBlurChage == null)
            onUpdateBlurChage = (value) => BlurManager.SetBlur(value);


        blurTween = DOVirtual.Float(from, to, time, onUpdateBlurChage).SetUpdate(true).OnComplete(onChageBlurComplite);
    }

    protected virtual void OnPressYes()
    {

    }

    /// <summary>
    /// Order is subclass hook, then listeners, then Close. Listeners therefore run while the popup
    /// is still open.
    /// </summary>
    public void PressYes()
    {
        OnPressYes();

        if (YesEvent != null)
            YesEvent();

        Close();
    }

    protected virtual void OnPressNo()
    {

    }

    public void PressNo()
    {
        OnPressNo();

        if (NoEvent != null)
            NoEvent();

        Close();
    }

    /// <summary>
    /// Clears every listener and unhooks the back button. It does not close the popup or touch the
    /// stack.
    /// </summary>
    public void Dispose()
    {
        YesEvent = null;
        NoEvent = null;
        ClosedEvent = null;
        OpenedEvent = null;
        BackPressHandler.BackPressEvent -= OnBackPress;
    }
}
