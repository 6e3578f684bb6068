using System;
using System.Collections.Generic;

/// <summary>
/// A pokemon the player owns: species (hashId), level, exp, health, stats and skills.
/// </summary>
[Serializable]
public class PokemonData
{
    public int hashId;
    public int lv = 1;
    public int exp;
    public int hp;
    public int feedExp;
    public PokemonAbility individual = new PokemonAbility();
    public PokemonAbility struggling = new PokemonAbility();
    public List<SkillData> skillEquiped = new List<SkillData>();
    public List<SkillData> skillLearned = new List<SkillData>();

    public PokemonDataInDB GetDatabase()
    {
        return PokemonMgr.Instance.GetPokemonDataInDB(hashId);
    }

    public string GetTemper()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The pokemon's stats now (health is its full health): from its species, level, individual values and effort values.
    /// </summary>
    public PokemonAbility GetAbility()
    {
        throw new System.NotImplementedException();
    }

    public int GetExp()
    {
        throw new System.NotImplementedException();
    }

    public int GetExpNeed()
    {
        throw new System.NotImplementedException();
    }

    public void ApplyExpUp(int value)
    {
        throw new System.NotImplementedException();
    }

    public void CalFeedExp(int value)
    {
        throw new System.NotImplementedException();
    }

    public void ResetHpAndPP()
    {
        throw new System.NotImplementedException();
    }

    public bool IsFullHpAndPP()
    {
        throw new System.NotImplementedException();
    }

    public void SwapSkill(int equipedId, int learnedId)
    {
        throw new System.NotImplementedException();
    }

    public List<SkillData> TryLearnNewSkill()
    {
        throw new System.NotImplementedException();
    }

    public void SetSkillEquipedPP(List<SkillData> skills)
    {
        throw new System.NotImplementedException();
    }
}
