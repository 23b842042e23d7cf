/*
 * Horizontal merge progress bar whose fill width follows a 0–1 amount, measured against a
 * full-width reference rect. StartAnimationOfGivingPrize credits a diamond and flies its icon from
 * the bar to the diamond panel. OnValidate reruns Awake and SetNewAmmount so the editor preview
 * matches.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MergeProgressBar : MonoBehaviour
{
    [SerializeField]
    Image fillImage;
    [SerializeField]
    RectTransform fullFillExample;
    [SerializeField,Range(0,1)]
    float ammount;
    [SerializeField]
    GameObject diamondImage;
    [SerializeField]
    SoundName diamondAddedSound;


    [SerializeField]
    float heightBackGroundWithoutMergeScale;
    [SerializeField]
    float heightBackGroundWithMergeScale;

    float width;

    RectTransform fillImageRect;

    void Awake()
    {
        fillImageRect = fillImage.GetComponent<RectTransform>();
        // The full width is captured once. SetNewAmmount scales against it, so Awake must run
        // first.
        width = fullFillExample.rect.width;
    }

    public void SetNewAmmount(float value)
    {
        ammount = value;
        // Take a width of 200, a reference sizeDelta.x of 0 and a value of 0.25. The result is
        // -200 + 50 + 0 = -150, so the fill is 150 narrower than full. A value of 1 gives the
        // reference's own sizeDelta.x.
        fillImageRect.sizeDelta = fillImageRect.sizeDelta.SetX(
            -width + value * width + fullFillExample.sizeDelta.x);
    }

    public void StartAnimationOfGivingPrize()
    {
        // The diamond is added at once with the flag false. On completion the same diamond is
        // removed and added again with the flag true, so the net balance change is one diamond.
        PlayerData.PlayerResourcesData.AddMoney(1, TypeMoney.Diamond, false);
        GameObject diamond = Instantiate(diamondImage, GuiController.Instance.GetPopupController.GetPopupParent);
        diamond.transform.position = Camera.main.WorldToScreenPoint(diamondImage.transform.position);
        diamond.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        Vector3 toPos = Camera.main.WorldToScreenPoint(GuiController.Instance.MainGameWindow.GetDiamondPanelPosition);
        // Over a 2 s move the icon scales to three times its size in 0.7 s. After a 0.8 s delay it
        // scales to 1 over 1.1 s, which ends at 1.9 s.
        sequence.Append(diamond.transform.DOMove(toPos, 2));
        sequence.Join(diamond.transform.DOScale(diamond.transform.localScale * 3, 0.7f));
        sequence.Join(diamond.transform.DOScale(1, 1.1f).SetDelay(0.8f));
        sequence.OnComplete(() =>
        {
            Destroy(diamond.gameObject);
            PlayerData.PlayerResourcesData.RemoveMoney(1, TypeMoney.Diamond, false, false);
            PlayerData.PlayerResourcesData.AddMoney(1, TypeMoney.Diamond, true);
            SoundController.Play2D((string) diamondAddedSound);
        });
    }

    private void OnValidate()
    {
        // Awake is called again so the cached rect and width exist in the editor before the fill
        // is recomputed.
        Awake();
        SetNewAmmount(ammount);
        CheckBackGround(gameObject.activeInHierarchy);
    }

    public void CheckBackGround(bool isSizeHight)
    {
    }
}
