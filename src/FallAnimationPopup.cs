using DG.Tweening;

/// <summary>
/// A popup whose window falls into place from above the popups' area.
/// </summary>
public class FallAnimationPopup : BasePopup
{
    protected override void Show()
    {
        base.Show();
        var place = PopupWindowRectTransform.anchoredPosition;
        PopupWindowRectTransform.anchoredPosition = place.SetY(place.y + parentRectTransform.rect.height);
        PopupWindowRectTransform.DOAnchorPos(place, AnimTimeAppear).SetEase(EasyShow).SetUpdate(true);
    }
}
