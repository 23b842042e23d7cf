using UnityEngine;

/// <summary>
/// A UI element that can be lifted above the blur by moving it to another parent.
/// </summary>
public class UnblurUiElement : MonoBehaviour
{
    private Transform defaultParent;

    public void Init()
    {
        defaultParent = transform.parent;
    }

    public void SetNewParent(Transform parent)
    {
        transform.SetParent(parent, false);
    }

    public void SetDefaultParent()
    {
        transform.SetParent(defaultParent, false);
    }
}
