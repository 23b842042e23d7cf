using UnityEngine;

public class ButtonInLaboratory : MonoBehaviour
{
    [SerializeField]
    private GameObject attention;

    public void SetAttention(bool value)
    {
        attention.SetActive(value);
    }
}
