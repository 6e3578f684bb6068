using System;
using UnityEngine;

/// <summary>
/// A yes/no box.
/// </summary>
public class UIConfirmationBox : UISingleton<UIConfirmationBox>
{
    public bool opening;

    public void Show(string text, Action onAccept = null, Action onCancel = null)
    {
        throw new System.NotImplementedException();
    }

    public void Show(string text, string acceptText, string cancelText, Action onAccept = null, Action onCancel = null)
    {
        throw new System.NotImplementedException();
    }
}
