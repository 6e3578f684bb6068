using System;
using UnityEngine;

/// <summary>
/// Builds the panels under the UI root, locks and unlocks the player's input, and shows tips,
/// the load mask, the loading bar and the map-object cut-ins.
/// </summary>
public class GameUIControl : MonoSingleton<GameUIControl>
{
    public Panel_Loading ldPanel;

    public bool IsLdPlaying
    {
        get
        {
            throw new System.NotImplementedException();
        }
    }

    public void LoadUINP(GameUIType type, Action<GameObject> done)
    {
        throw new System.NotImplementedException();
    }

    public void LoadUINoMaskNP(GameUIType type, Action<GameObject> done)
    {
        throw new System.NotImplementedException();
    }

    public void LoadUIToPoolNP(GameUIType type, Action<GameObject> done)
    {
        throw new System.NotImplementedException();
    }

    public void DeletePanel(GameObject panel)
    {
        throw new System.NotImplementedException();
    }

    public void DeletePanel(GameUIType type)
    {
        throw new System.NotImplementedException();
    }

    public void ClearPanelPool()
    {
        throw new System.NotImplementedException();
    }

    public void NotAllowControl()
    {
        throw new System.NotImplementedException();
    }

    public void AllowControl()
    {
        throw new System.NotImplementedException();
    }

    public void ShowTips(bool show, string text)
    {
        throw new System.NotImplementedException();
    }

    public void ShowLoadMask(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void ShowLoading(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void PlayLoading(float progress)
    {
        throw new System.NotImplementedException();
    }

    public void PlayMutAnim(MutAnimType type, Action done)
    {
        throw new System.NotImplementedException();
    }
}
