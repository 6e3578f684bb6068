using System;
using UnityEngine;

/// <summary>
/// The healing-machine tutorial: while open, the healer's click goes to it.
/// </summary>
public class AddHPTutorial : MonoSingleton<AddHPTutorial>
{
    public bool isOpen;
    public Action callback;

    public void ClickOne()
    {
        throw new System.NotImplementedException();
    }
}
