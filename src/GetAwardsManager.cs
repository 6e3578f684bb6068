/*
 * Holds each award as a queued action that fills the popup's icon and labels, and the popup shows
 * one award at a time. SetAwardsItem queues an award and shows it at once only while the popup is
 * hidden. Each click on the popup runs the next queued fill, and a click when the queue is empty
 * hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues the "you got" popups (shown one after another; a click on the popup shows the next)
/// and shows short tips.
/// </summary>
public class GetAwardsManager : MonoSingleton<GetAwardsManager>
{
    public GameObject popup;
    public UISprite icon;
    public UILabel labName;
    public UILabel labAmount;

    private Queue<Action> awards = new Queue<Action>();

    void Awake()
    {
        // Moves the icon and labels under the popup while keeping their local positions, so they
        // show and hide with it.
        icon.transform.SetParent(popup.transform, false);
        labName.transform.SetParent(popup.transform, false);
        labAmount.transform.SetParent(popup.transform, false);
        popup.SetActive(false);
        UIEventListener.Get(popup).onClick = go => ShowNext();
    }

    public void SetAwardsItem(int amount, string iconName, string name, int itemId = 0)
    {
        // The values are captured now and applied only when this award's turn comes.
        awards.Enqueue(() =>
        {
            icon.spriteName = iconName;
            labName.text = name;
            labAmount.text = "x" + amount;
        });
        if (!popup.activeSelf)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (awards.Count == 0)
        {
            popup.SetActive(false);
            return;
        }
        // Dequeues and runs the fill before the popup is shown, so the popup never shows stale
        // values.
        awards.Dequeue()();
        popup.SetActive(true);
    }

    public void SetMallTips(string text)
    {
        GameUIControl.Instance.ShowTips(true, text);
    }
}
