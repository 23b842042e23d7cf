/*
 * A store box that can be tapped. Show places the box and resets it. A tap plays the open sound
 * and raises OpenedEvent. Hide fades the box out and then raises HidEvent. StoreBoxesController
 * listens to both events to reuse boxes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class StoreBox : MonoBehaviour, IPointerClickHandler
{
    public event Action<StoreBox> OpenedEvent;
    public event Action<StoreBox> HidEvent;

    [SerializeField]
    private SpriteRenderer boxSpriteRenderer;
    [SerializeField]
    private CircleCollider2D collider;
    [SerializeField]
    private SoundName openBoxSound;

    public int Index { get; private set; }

    public void Show(int index, Vector3 position)
    {
        Index = index;
        // Depth follows height, as for cats and capsules.
        transform.localPosition = position.SetZ(Mathf.RoundToInt(position.y * 100));
        // Hide leaves a box faded and its collider off, so Show sets full alpha and turns the
        // collider back on for a reused box.
        boxSpriteRenderer.color = Color.white;
        collider.enabled = true;
    }

    /// <summary>
    /// Taps stop at once; HidEvent comes when the box has faded out.
    /// </summary>
    public void Hide(float time)
    {
        collider.enabled = false;
        boxSpriteRenderer.DOFade(0, time).SetEase(Ease.Linear).OnComplete(() => HidEvent?.Invoke(this));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Play2D(openBoxSound);
        OpenedEvent?.Invoke(this);
    }
}
