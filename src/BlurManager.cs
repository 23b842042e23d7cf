using UnityEngine;

public class BlurManager : MonoBehaviour
{
    private static BlurManager instance;

    [SerializeField]
    private CanvasGroup blurOverlay;

    public void Init()
    {
        instance = this;
        SetBlur(0);
    }

    /// <summary>
    /// 0 hides the overlay, 1 shows it fully.
    /// </summary>
    public static void SetBlur(float value)
    {
        instance.blurOverlay.alpha = value;
        instance.blurOverlay.gameObject.SetActive(value > 0);
    }
}
