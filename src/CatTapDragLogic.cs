/*
 * Unity's event system calls these pointer handlers. Init must run before any drag, because OnDrag
 * moves the object through the cached transform. Clicks always raise ClickEvent, while the three
 * drag events fire only after SetDraggable(true).
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns taps and drags on a cat into events. A draggable cat follows the pointer inside the cats'
/// zone; otherwise drags do nothing.
/// </summary>
public class CatTapDragLogic : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action ClickEvent;
    public event Action StartDragEvent;
    public event Action DragEvent;
    public event Action EndDragEvent;

    private Transform myTransform;
    /// <summary>
    /// False until SetDraggable(true) is called. It gates the drag handlers only, not clicks.
    /// </summary>
    private bool isDraggable;

    public void Init()
    {
        myTransform = transform;
    }

    public void SetDraggable(bool value)
    {
        isDraggable = value;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ClickEvent?.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isDraggable)
        {
            StartDragEvent?.Invoke();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDraggable)
        {
            return;
        }

        // The pointer's world z is not used: the object keeps its own z, so dragging does not
        // change its depth.
        Vector3 point = Camera.main.ScreenToWorldPoint(eventData.position);
        Vector2 min = CatsLifeZone.GetMinPointOfCatsLifeZone;
        Vector2 max = CatsLifeZone.GetMaxPointOfCatsLifeZone;
        // Clamps to x in [-2.2, 2.2] and y in [-3.2, 1.8]. A pointer at (3, 0) puts the cat at
        // (2.2, 0).
        myTransform.position = new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), myTransform.position.z);
        // Raised after the move, so listeners read the clamped position.
        DragEvent?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDraggable)
        {
            EndDragEvent?.Invoke();
        }
    }
}
