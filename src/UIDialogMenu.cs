/*
 * Plays a dialog's lines. The Open overloads find a dialog by id or by NPC, reset to the first
 * line and show the panel. Each click on btnNext shows the next line until the last one, then
 * hides the panel and runs the done callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows a dialog's lines one after another, the next when the player clicks the dialog
/// (btnNext), then closes and calls back.
/// </summary>
public class UIDialogMenu : MonoSingleton<UIDialogMenu>
{
    public static Action<FunctionUIs> openFunctionUI;

    public GameObject panel;
    public UILabel labName;
    public UILabel labContent;
    public GameObject btnNext;

    private DialogDataInDB current;
    private int index;
    private Action onDone;

    void Awake()
    {
        UIEventListener.Get(btnNext).onClick = go => Next();
        panel.SetActive(false);
    }

    public void Open(int dialogId, Action done = null)
    {
        DialogDataInDB dialog = DialogMgr.Instance.GetDialogDataInDB(dialogId);
        if (dialog == null)
        {
            Debug.LogWarning("no dialog " + dialogId);
            // An unknown id still calls back, so the caller's flow goes on.
            LogicHelper.ExcuteCB(done);
            return;
        }
        Open(dialog, done);
    }

    public void Open(DialogDataInDB dialog, Action done)
    {
        current = dialog;
        index = 0;
        onDone = done;
        panel.SetActive(true);
        ShowItem();
    }

    public void Open(NPCBase npc, Action done = null)
    {
        NPCCData data = RoleManager.Instance.GetNPCDataInCurrArea(npc.nameKey);
        // An NPC with no data in this area falls back to dialog id 0.
        Open(data == null ? 0 : data.dialogId, done);
    }

    private void ShowItem()
    {
        DialogItem item = current.GetDialogItem(index);
        labName.text = item.GetName();
        labContent.text = item.GetContent();
    }

    private void Next()
    {
        if (current == null)
        {
            return;
        }
        // A dialog with no items closes on the first click.
        if (!current.IsLastDialogItem(index) && current.items.Count > 0)
        {
            index++;
            ShowItem();
            return;
        }
        current = null;
        panel.SetActive(false);
        Action cb = onDone;
        // Cleared first, so a callback that opens another dialog keeps its own onDone.
        onDone = null;
        LogicHelper.ExcuteCB(cb);
    }
}
