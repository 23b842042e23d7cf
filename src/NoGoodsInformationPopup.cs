/*
 * A popup that shows one message, given by the caller, in its text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoGoodsInformationPopup : BasePopup
{
    [SerializeField]
    private Text informationText;

    public void SetText(string text)
    {
        informationText.text = text;
    }
}
