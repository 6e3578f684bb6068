using System;
using UnityEngine;

/// <summary>
/// The party panel.
/// </summary>
public class UIPokemonMenu : UISingleton<UIPokemonMenu>
{
    public void OpenMenu()
    {
        throw new System.NotImplementedException();
    }

    public void SetReturnBtnCallBack(Action back)
    {
        throw new System.NotImplementedException();
    }
}
