using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks pokemons from the party: onConfirm gets the picked ones and a close action.
/// </summary>
public class Panel_Backpack_SelectPanel : MonoBehaviour
{
    public void ShowUI(Action<List<PokemonData>, Action> onConfirm, int count, Action onCancel)
    {
        throw new System.NotImplementedException();
    }
}
