using UnityEngine;

public static class UIHeightCorrector
{
    private const float ReferenceAspect = 1920f / 1080f;

    /// <summary>
    /// On a screen taller than the 1080x1920 layout, the panel grows with it.
    /// </summary>
    public static void CorrectPanelSize(RectTransform panel)
    {
        float stretch = (float)Screen.height / Screen.width / ReferenceAspect;
        if (stretch > 1)
        {
            panel.sizeDelta = panel.sizeDelta.SetY(panel.sizeDelta.y * stretch);
        }
    }
}
