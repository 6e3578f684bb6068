using System;
using UnityEngine;

/// <summary>
/// A map object in the scene: its tiles, what asking at it or stepping on it does, and its saved state.
/// </summary>
public class MutableObjControl : MonoBehaviour
{
    public MutableObjBase fixedData;
    public ItemLoadData loadData;
    public tk2dSprite mSprite;
    public int tX;
    public int tY;

    public void Init(bool fromSave)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckAsk(int x, int y)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckCollision(int x, int y)
    {
        throw new System.NotImplementedException();
    }

    public bool CheckTrigger(int x, int y)
    {
        throw new System.NotImplementedException();
    }

    public void AskEvent()
    {
        throw new System.NotImplementedException();
    }

    public void TriggerEvent()
    {
        throw new System.NotImplementedException();
    }

    public void Disable()
    {
        throw new System.NotImplementedException();
    }

    public bool IsDisappear()
    {
        throw new System.NotImplementedException();
    }

    public void Move(int dx, int dy, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void PlayAnim(Action done)
    {
        throw new System.NotImplementedException();
    }

    public void SaveData()
    {
        throw new System.NotImplementedException();
    }
}
