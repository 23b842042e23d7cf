using DG.Tweening;
using UnityEngine;

public class Spark : MonoBehaviour
{
    public Transform GetTransform => transform;

    /// <summary>
    /// Flies out to point over time, then in 0.5 s to the merge progress bar, where it counts the
    /// merge and goes back to the pool.
    /// </summary>
    public void StartMoveFromCatAndJumpToProgress(Vector2 point, float time)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(new Vector3(point.x, point.y, transform.position.z), time));
        sequence.Append(transform.DOMove(SparkObjectPool.GetProgressBarPosition, 0.5f).SetEase(Ease.InQuad));
        sequence.OnComplete(() =>
        {
            MergeScaleController.AddMerge();
            gameObject.SetActive(false);
        });
    }
}
