using System;
using UnityEngine;

/// <summary>
/// Shows a dialog's lines one after another, the next on the player's click, then calls back.
/// </summary>
public class UIDialogMenu : MonoSingleton<UIDialogMenu>
{
    public static Action<FunctionUIs> openFunctionUI;

    public void Open(int dialogId, Action done = null)
    {
        throw new System.NotImplementedException();
    }

    public void Open(DialogDataInDB dialog, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void Open(NPCBase npc, Action done = null)
    {
        throw new System.NotImplementedException();
    }
}
