using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Moves a cat by its TypeAI with tweens on its localPosition (the cats sit under a parent at the
/// origin). None and PassiveBehaviour stand still, JumpAndFly hops every 2-5 s, FlyAway floats.
/// </summary>
public class CatAI : IDisposable
{
    public event Action CatGivesCoinEvent;

    private readonly Transform catTransform;
    private readonly TypeAI typeAI;
    private readonly Vector3 baseScale;
    private readonly float baseY;

    private bool isRunning;
    private Tween moveTween;
    private Tween coinTween;

    public CatAI(Transform catTransform, TypeAI typeAI)
    {
        this.catTransform = catTransform;
        this.typeAI = typeAI;
        baseScale = catTransform.localScale;
        baseY = catTransform.localPosition.y;
    }

    public TypeAI GetTypeAI => typeAI;

    public void StartAI()
    {
        Resume();
    }

    public void Pause()
    {
        isRunning = false;
        moveTween?.Kill();
    }

    /// <summary>
    /// Does nothing while running, so a moving cat is not restarted mid-way.
    /// </summary>
    public void Resume()
    {
        if (isRunning)
        {
            return;
        }

        isRunning = true;

        if (typeAI == TypeAI.JumpAndFly)
        {
            WaitForJump();
        }
        else if (typeAI == TypeAI.FlyAway)
        {
            moveTween = catTransform.DOLocalMoveY(baseY + 0.15f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void WaitForJump()
    {
        moveTween = DOVirtual.DelayedCall(Random.Range(2f, 5f), Jump, false);
    }

    /// <summary>
    /// Hops to a random point within 1 unit, kept inside the zone: across in x while rising 0.3
    /// above the higher end and dropping onto the target in y.
    /// </summary>
    private void Jump()
    {
        Vector2 position = catTransform.localPosition;
        Vector2 target = position + Random.insideUnitCircle;
        Vector2 min = CatsLifeZone.GetMinPointOfCatsLifeZone;
        Vector2 max = CatsLifeZone.GetMaxPointOfCatsLifeZone;
        target = new Vector2(Mathf.Clamp(target.x, min.x, max.x), Mathf.Clamp(target.y, min.y, max.y));

        Sequence jump = DOTween.Sequence();
        jump.Append(catTransform.DOLocalMoveX(target.x, 0.6f).SetEase(Ease.Linear));
        jump.Join(catTransform.DOLocalMoveY(Mathf.Max(position.y, target.y) + 0.3f, 0.3f).SetEase(Ease.OutQuad));
        jump.Insert(0.3f, catTransform.DOLocalMoveY(target.y, 0.3f).SetEase(Ease.InQuad));
        jump.OnComplete(WaitForJump);
        moveTween = jump;
    }

    /// <summary>
    /// A running bounce is finished first, so every tap gives its coin.
    /// </summary>
    public void StartGiveCoinAnimate()
    {
        coinTween?.Kill(true);

        Sequence bounce = DOTween.Sequence();
        bounce.Append(catTransform.DOScale(baseScale * 1.15f, 0.1f));
        bounce.Append(catTransform.DOScale(baseScale, 0.1f));
        bounce.OnComplete(() => CatGivesCoinEvent?.Invoke());
        coinTween = bounce;
    }

    public void Dispose()
    {
        moveTween?.Kill();
        coinTween?.Kill();
    }
}
