using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private float riseDistance = 150;
    [SerializeField]
    private float time = 1;

    /// <summary>
    /// Rises and fades out, then deactivates itself, going back to its pool.
    /// </summary>
    public void ShowAt(Vector3 position, Vector3 scale, Sprite sprite)
    {
        image.sprite = sprite;
        image.color = image.color.SetAlpha(1);
        transform.position = position;
        transform.localScale = scale;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(position + Vector3.up * riseDistance, time));
        sequence.Join(image.DOFade(0, time));
        sequence.SetUpdate(true);
        sequence.OnComplete(() => gameObject.SetActive(false));
    }
}
