using System;
using UnityEngine;

/// <summary>
/// Turns the back key into BackPressEvent.
/// </summary>
public class BackPressHandler : MonoBehaviour
{
    public static event Action BackPressEvent;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackPressEvent?.Invoke();
        }
    }
}
