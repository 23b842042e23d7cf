/*
 * A pooled, tappable capsule: it can drop in from above, pops when clicked or when a drag begins,
 * and fades out, reporting each stage to listeners. Init must run first because Show uses the
 * cached transform, and Init forwards the renderer's hidden signal as CapsuleHidEvent. The fallen
 * and opened events are cleared after they fire, so listeners must subscribe again for each cycle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Capsule : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<Capsule> CapsuleHidEvent;
    public event Action<Capsule> CapsuleFallenEvent;
    public event Action<Capsule> CapsuleOpenedEvent;

    private int indexCapsule;

    [SerializeField]
	private CapsuleRenderingLogic capsuleRenderingLogic;
	[SerializeField]
	private CircleCollider2D collider;
	[SerializeField]
	private SoundName openCapsuleSound;

	private Transform myTransform;
	private Tweener fallingTween;

	public void Init()
	{
		myTransform = transform;

		capsuleRenderingLogic.Init();

		capsuleRenderingLogic.CapsuleHidEvent += () =>
		{
			CapsuleHidEvent?.Invoke(this);
		};
	}

	/// <summary>
	/// True only while the drop tween runs, because EndAnimationFalling sets the tween back to
	/// null.
	/// </summary>
	public bool IsFalling => fallingTween != null;

	public int GetIndexCapsule => indexCapsule;

	public void HideCapsule(float timeHidding)
	{
		// The collider is turned off before the fade so the capsule can't be popped while it
		// disappears.
		BlockCapsule();
		capsuleRenderingLogic.Hide(timeHidding);
	}

	public void BlockCapsule()
	{
		collider.enabled = false;
	}

	private void UnblockCapsule()
	{
		collider.enabled = true;
	}

	public void Show(int index, Vector3 position, bool withAnim = false)
	{
		indexCapsule = index;

		myTransform.localPosition = position;
		myTransform.localScale = Vector3.one;

		capsuleRenderingLogic.Show();
		UnblockCapsule();

		if (!withAnim)
		{
			return;
		}

		float yPosition = myTransform.localPosition.y;
		// The drop starts at 1.5 times the main camera's orthographic size in local Y, so a size
		// of 5 starts it at 7.5 and tweens it down to the saved Y over 0.8 seconds.
		myTransform.localPosition = myTransform.localPosition.SetY(Camera.main.orthographicSize * 1.5f);

		fallingTween = myTransform.DOLocalMoveY(yPosition, 0.8f)
		.SetEase(Ease.InCubic)
		.OnComplete(EndAnimationFalling);
	}

	private void EndAnimationFalling()
	{
		fallingTween = null;
		CapsuleFallenEvent?.Invoke(this);
		CapsuleFallenEvent = null;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		SoundController.Play2D(openCapsuleSound);
		capsuleRenderingLogic.Pop();

		// The open event waits 0.3 seconds so the poof is visible first, and the true argument
		// makes the delay ignore Time.timeScale.
		DOVirtual.DelayedCall(0.3f, () =>
		{
			CapsuleOpenedEvent?.Invoke(this);
			CapsuleOpenedEvent = null;
		}, true);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		SoundController.Play2D(openCapsuleSound);
		capsuleRenderingLogic.Pop();
		// Clearing pointerDrag stops further drag callbacks, so a drag counts as a single pop.
		eventData.pointerDrag = null;

		DOVirtual.DelayedCall(0.3f, () =>
		{
			CapsuleOpenedEvent?.Invoke(this);
			CapsuleOpenedEvent = null;
		}, true);
	}

	public void OnDrag(PointerEventData eventData)
	{

	}

	public void OnEndDrag(PointerEventData eventData)
	{

	}
}
