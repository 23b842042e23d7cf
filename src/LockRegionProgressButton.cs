/*
 * Shows region unlock progress as fill on two images plus a rounded percentage. OnValidate with
 * ExecuteInEditMode keeps the preview in step with the serialized slider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LockRegionProgressButton : MonoBehaviour
{
    [SerializeField, Range(0.0f, 1.0f)]
    private float progress;
    [SerializeField]
    private UnityEngine.UI.Image regionImage;
    [SerializeField]
    private UnityEngine.UI.Image buttonImage;
    [SerializeField]
    private UnityEngine.UI.Text progressTextInfo;

    /// <summary>
    /// Setting Progress only stores the value. The images and text change only through SetProgress.
    /// </summary>
    public float Progress { get => progress; set => progress = value; }

    public void SetProgress(float progress)
    {
        float FillAmount;
        FillAmount = progress;
        buttonImage.fillAmount = FillAmount;
        regionImage.fillAmount = FillAmount;
        // The format rounds to a whole number, so a progress of 0.456 is shown as "46%".
        progressTextInfo.text = string.Format("{0:0}%", progress * 100);
    }

    public void SetRegionSprite(Sprite sprite)
    {
        regionImage.sprite = sprite;
    }

    void OnValidate()
    {
        SetProgress(this.progress);
    }
}
