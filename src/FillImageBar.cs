/*
 * Sets a UI image's fill amount, which Unity clamps to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillImageBar : MonoBehaviour
{
    [SerializeField]
    private Image fillImage;

    public void SetFill(float value)
    {
        fillImage.fillAmount = value;
    }
}
