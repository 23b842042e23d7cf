/*
 * Moves the money information element onto the unblur canvas and back to its default parent, after
 * Init has prepared it.
 */
using UnityEngine;

public class GuiUnblurController : MonoBehaviour
{
    [SerializeField]
    private Transform unblurCanvas;

    [SerializeField]
    private UnblurUiElement moneyInformation;
    
    public void Init()
    {
        moneyInformation.Init();
    }

    public void SetUnblurMoneyInformation ()
    {
        moneyInformation.SetNewParent(unblurCanvas);
    }

    public void SetBlurMoneyInformation()
    {
        moneyInformation.SetDefaultParent();
    }
}
