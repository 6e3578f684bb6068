/*
 * Shows one question at a time with accept and cancel actions. A new Show replaces the pending
 * actions. Either button hides the panel, clears both actions and runs only its own.
 */
using System;
using UnityEngine;

/// <summary>
/// A yes/no box: the text, an accept button and a cancel button; either closes the box and calls its action.
/// </summary>
public class UIConfirmationBox : UISingleton<UIConfirmationBox>
{
    public bool opening;

    public GameObject panel;
    public UILabel labContent;
    public UILabel labAccept;
    public UILabel labCancel;
    public GameObject btnAccept;
    public GameObject btnCancel;

    private Action accept;
    private Action cancel;

    void Awake()
    {
        UIEventListener.Get(btnAccept).onClick = go => Close(accept);
        UIEventListener.Get(btnCancel).onClick = go => Close(cancel);
        panel.SetActive(false);
    }

    public void Show(string text, Action onAccept = null, Action onCancel = null)
    {
        // The short form uses the localized default texts for both buttons.
        Show(text, Localization.Get("k8008"), Localization.Get("k8007"), onAccept, onCancel);
    }

    public void Show(string text, string acceptText, string cancelText, Action onAccept = null, Action onCancel = null)
    {
        labContent.text = text;
        labAccept.text = acceptText;
        labCancel.text = cancelText;
        // A null cancel text hides the cancel button, leaving accept as the only way out.
        btnCancel.SetActive(cancelText != null);
        accept = onAccept;
        cancel = onCancel;
        opening = true;
        panel.SetActive(true);
    }

    private void Close(Action action)
    {
        // The actions are cleared before the chosen one runs, so that action may call Show again
        // without its new actions being wiped.
        opening = false;
        panel.SetActive(false);
        accept = null;
        cancel = null;
        LogicHelper.ExcuteCB(action);
    }
}
