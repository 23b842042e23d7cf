using DG.Tweening;
using UnityEngine;

public class MergeCloudObjectScript : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer cloudSpriteRenderer;

    /// <summary>
    /// Puffs up from half to 1.5 times the given scale while fading out over 0.5 s, then goes back
    /// to the pool.
    /// </summary>
    public void Show(Vector3 position, Vector3 scale)
    {
        gameObject.SetActive(true);
        transform.position = position;
        transform.localScale = scale * 0.5f;
        cloudSpriteRenderer.color = Color.white;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(scale * 1.5f, 0.5f));
        sequence.Join(cloudSpriteRenderer.DOFade(0, 0.5f));
        sequence.OnComplete(() => gameObject.SetActive(false));
    }
}
