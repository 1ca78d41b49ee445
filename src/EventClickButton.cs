using System;
using UnityEngine;

/// <summary>
/// A button on a 2D collider: a click on it raises OnClickButton.
/// </summary>
public class EventClickButton : MonoBehaviour
{
    public event Action OnClickButton;

    void OnMouseUpAsButton()
    {
        if (OnClickButton != null)
        {
            OnClickButton();
        }
    }
}
