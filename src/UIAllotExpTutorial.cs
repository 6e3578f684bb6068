using System;
using UnityEngine;

/// <summary>
/// The exp-sharing tutorial.
/// </summary>
public class UIAllotExpTutorial : MonoBehaviour
{
    public void PlayIt(Action done)
    {
        throw new System.NotImplementedException();
    }
}
