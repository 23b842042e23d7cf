using System;
using DG.Tweening;
using UnityEngine;

public class BackGroundChangerScript : MonoBehaviour
{
    /// <summary>
    /// Fires once when a change ends; its subscribers are cleared then, so each change subscribes anew.
    /// </summary>
    public event Action BackGroundChangedEvent;

    private SpriteRenderer background;

    public void Init()
    {
        background = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// With animation the background fades out over half the time, swaps, and fades in over the rest.
    /// </summary>
    public void StartChangeRegion(int idRegion, bool withAnim, float time)
    {
        Sprite sprite = Resources.Load<Sprite>("Backgrounds/region_" + idRegion);
        if (!withAnim)
        {
            background.sprite = sprite;
            OnBackGroundChanged();
            return;
        }

        Sequence sequence = DOTween.Sequence();
        sequence.Append(background.DOFade(0, time / 2));
        sequence.AppendCallback(() => background.sprite = sprite);
        sequence.Append(background.DOFade(1, time / 2));
        sequence.OnComplete(OnBackGroundChanged);
    }

    private void OnBackGroundChanged()
    {
        Action handlers = BackGroundChangedEvent;
        BackGroundChangedEvent = null;
        handlers?.Invoke();
    }
}
