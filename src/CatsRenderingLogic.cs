using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a cat: its sprite, light, shadow and level text. Cat disables it while teleporting, which
/// stops the position updates.
/// </summary>
public class CatsRenderingLogic : MonoBehaviour
{
    public event Action ChangedPositionEvent;

    [SerializeField]
    private SpriteRenderer catSpriteRenderer;
    [SerializeField]
    private SpriteRenderer lightSpriteRenderer;
    [SerializeField]
    private SpriteRenderer shadowSpriteRenderer;
    [SerializeField]
    private Text levelText;

    private Transform myTransform;
    private Vector2 lastPosition;
    private SpriteRenderer[] renderers;
    private Color[] baseColors;

    public void Init()
    {
        myTransform = transform;
        renderers = new[] { catSpriteRenderer, lightSpriteRenderer, shadowSpriteRenderer };
        baseColors = Array.ConvertAll(renderers, x => x.color);
    }

    public Sprite CatSprite
    {
        set { catSpriteRenderer.sprite = value; }
    }

    public bool VisibleLight
    {
        set { lightSpriteRenderer.gameObject.SetActive(value); }
    }

    public bool VisibleShadow
    {
        set { shadowSpriteRenderer.gameObject.SetActive(value); }
    }

    public bool VisibleText
    {
        set { levelText.gameObject.SetActive(value); }
    }

    public string LevelText
    {
        set { levelText.text = value; }
    }

    private void FixedUpdate()
    {
        if ((Vector2)myTransform.localPosition == lastPosition)
        {
            return;
        }

        lastPosition = myTransform.localPosition;
        // Depth follows height, as for capsules: objects higher up are drawn behind.
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt(myTransform.position.y * 100));
        ChangedPositionEvent?.Invoke();
    }

    public void ShowCat()
    {
        SetAlpha(1);
    }

    public void HideCat(float time, Action onComplete = null)
    {
        DOVirtual.Float(1, 0, time, SetAlpha).SetEase(Ease.Linear).OnComplete(() => onComplete?.Invoke());
    }

    /// <summary>
    /// Scales each sprite's own alpha, so a half-transparent shadow stays half as visible as the cat.
    /// </summary>
    private void SetAlpha(float alpha)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].color = baseColors[i].SetAlpha(baseColors[i].a * alpha);
        }
    }
}
