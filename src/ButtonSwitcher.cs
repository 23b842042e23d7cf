/*
 * Shows either the on or the off look of a button and reports the switch to analytics only when
 * sendEvent is set.
 */
using UnityEngine;

public class ButtonSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject onLook;
    [SerializeField]
    private GameObject offLook;

    public void Switch(bool isOn, string name, bool sendEvent)
    {
        onLook.SetActive(isOn);
        offLook.SetActive(!isOn);
        if (sendEvent)
        {
            Analitics.ButtonSwitched(name, isOn);
        }
    }
}
