using UnityEngine;

/// <summary>
/// The pokemon's stats panel: the pokemon shown (current) and the ability fruit being used.
/// </summary>
public class UIAbilityMenu : UISingleton<UIAbilityMenu>
{
    public static PokemonData current;
    public static int abilityFruitId;

    public void UpdatePanel()
    {
        throw new System.NotImplementedException();
    }
}
