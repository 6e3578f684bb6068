using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the skills the pokemons learned in a battle.
/// </summary>
public class Panel_GetNewSkill : MonoBehaviour
{
    public void Show(List<GetNewSkillUIInfo> infos, Action onClosed)
    {
        throw new System.NotImplementedException();
    }
}
