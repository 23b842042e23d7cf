/*
 * Drives the capsule's visuals: it fades the main sprite, shows the poof object, and ties the
 * local Z to world height. FixedUpdate only reacts after a vertical move of more than 0.1, then
 * hides the poof and sets Z to the rounded world Y times 100, so a world Y of 1.234 gives a Z of
 * 123.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CapsuleRenderingLogic : MonoBehaviour
{
	public event Action CapsuleHidEvent;

	[SerializeField]
	private SpriteRenderer capsuleSpriteRenderer;
	[SerializeField]
	private SpriteRenderer maskSpriteRenderer;
	[SerializeField]
	private SpriteRenderer sleepSpriteRenderer;
	[SerializeField]
	private SpriteRenderer poofAnimationObject;

	private float lastYPosition;

	private Transform myTransform;

	public void Init()
	{
		myTransform = transform;
	}

	private void FixedUpdate()
	{
		// Smaller moves are ignored, and lastYPosition only advances on a larger step, so slow
		// drift builds up until it passes the threshold.
		if (Mathf.Abs(lastYPosition - myTransform.localPosition.y) <= 0.1f)
		{
			return;
		}

		lastYPosition = myTransform.localPosition.y;
		ChangedPosition();
	}


	private void ChangedPosition()
	{
		poofAnimationObject.gameObject.SetActive(false);

		float y = myTransform.position.y * 100;

		myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt(y));
	}

	public void Hide(float timeHidding)
	{
		Color colorTemp = Color.white;

		// Alpha goes linearly from 1 to 0 on a white base, so any earlier tint is replaced, and
		// the completion handler raises the hidden event.
		DOVirtual.Float(1, 0, timeHidding, (float value) =>
		{
			colorTemp = colorTemp.SetAlpha(value);
			capsuleSpriteRenderer.color = colorTemp;
		})
		.SetEase(Ease.Linear)
		.OnComplete(() =>
		{
			CapsuleHidEvent?.Invoke();
		});
	}

	public void Pop()
	{
		poofAnimationObject.gameObject.SetActive(true);
	}

	public void Show()
	{
		// Restores full opacity, undoing a fade from Hide.
		capsuleSpriteRenderer.color = Color.white;
	}
}
