using System;
using UnityEngine;

/// <summary>
/// Shows a pokemon the player caught or got.
/// </summary>
public class UICapturedTip : MonoBehaviour
{
    public void Open(CapturedTitle title, PokemonData pokemon, Action onClose, bool isGift)
    {
        throw new System.NotImplementedException();
    }
}
