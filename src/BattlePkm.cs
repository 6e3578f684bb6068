using System;
using System.Collections.Generic;

/// <summary>
/// A pokemon in a battle: its health, stats, skills and the sprite that shows it.
/// </summary>
public class BattlePkm
{
    public int hashId;
    public int pmAiSettingID;
    public string pkmName;
    public string icon;
    public int level;
    public int exp;
    public float health;
    public float maxHealth;
    public bool teamLeft;
    public bool deaded;
    public bool actionAble = true;
    public bool playingHPBarAnim;
    public PokemonAbility struggling = new PokemonAbility();
    public List<SkillData> skills = new List<SkillData>();
    public FightElvesControl controller;

    public static BattlePkm GeneratePokemon(PokemonData data, bool left)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Forgets the pokemons of the last battle.
    /// </summary>
    public static void Clear()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The number of pokemons of the last battle on the sides asked for (alive only if asked).
    /// </summary>
    public static int GetPkmSize(bool left, bool right, bool aliveOnly)
    {
        throw new System.NotImplementedException();
    }

    public float GetHealthRate()
    {
        return maxHealth <= 0 ? 0f : health / maxHealth;
    }

    public void ChangeHealth(int delta)
    {
        throw new System.NotImplementedException();
    }

    public LeftPairTarget GetLeftPairTarget()
    {
        throw new System.NotImplementedException();
    }

    public void SetUpSceneIndex(int index)
    {
        throw new System.NotImplementedException();
    }

    public void SetUpPlayerId(int id)
    {
        throw new System.NotImplementedException();
    }

    public void ApplyDamage(SkillDmg dmg)
    {
        throw new System.NotImplementedException();
    }

    public void ApplyDead(Action done)
    {
        throw new System.NotImplementedException();
    }

    public void ApplyEnterRoom(Action done, Action hit)
    {
        throw new System.NotImplementedException();
    }

    public void ApplyCaptured(bool success, Action done)
    {
        throw new System.NotImplementedException();
    }

    public void Release()
    {
        throw new System.NotImplementedException();
    }
}
