using System;
using UnityEngine;

/// <summary>
/// Saving and loading the game.
/// </summary>
public class Panel_SaveOrLoad : MonoBehaviour
{
    public Action loadOk;

    public void UpdatePanel()
    {
        throw new System.NotImplementedException();
    }
}
