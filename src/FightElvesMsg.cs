using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD over a pokemon in battle: name, level, HP bar and status icons.
/// </summary>
public class FightElvesMsg : MonoBehaviour
{
    public UIWidget GetHpBarWidget()
    {
        throw new System.NotImplementedException();
    }

    public void Refresh(UIPkmNotInBag pkm, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void RefreshIcons(string abnormal, List<string> icons)
    {
        throw new System.NotImplementedException();
    }

    public void ResetPos(Vector3 worldPos)
    {
        throw new System.NotImplementedException();
    }

    public void Move(Vector3 worldPos, float duration, int x = 0)
    {
        throw new System.NotImplementedException();
    }

    public void Nonuse()
    {
        throw new System.NotImplementedException();
    }
}
