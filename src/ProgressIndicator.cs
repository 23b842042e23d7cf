/*
 * Shows a timer's progress as a fill image with whole seconds left beside it, and switches a
 * separate full image on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressIndicator : MonoBehaviour
{
    [SerializeField]
    private GameObject fullImage;
    [SerializeField]
    private Image fillImage;
    [SerializeField]
    private Text secondsLeftText;

    public void SetFullImage(bool full)
    {
        fullImage.SetActive(full);
    }

    public void SetFillAmmount(float fill, float interval)
    {
        fillImage.fillAmount = fill;
        // Seconds round up: a fill of 0.25 on a 10 s interval leaves 7.5, shown as 8; a full fill
        // shows 0.
        secondsLeftText.text = Mathf.CeilToInt((1 - fill) * interval).ToString();
    }
}
