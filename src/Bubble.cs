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
        DOTween.Sequence()
            .Append(transform.DOMove(position + Vector3.up * riseDistance, time))
            .Join(image.DOFade(0, time))
            .SetUpdate(true)
            .OnComplete(() => gameObject.SetActive(false));
    }
}
