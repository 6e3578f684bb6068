/*
 * Holds an owned pokemon's changing state, while species data such as base stats, the exp curve
 * and learnable skills come through GetDatabase. GetAbility derives the six stats from base
 * values, individual values, effort values (struggling) and level. ApplyExpUp adds exp and levels
 * up against the species' exp table, refilling HP and PP through ResetHpAndPP when any level is
 * gained. TryLearnNewSkill fills the equipped list up to MaxSkillEquiped and puts further skills
 * in the learned list; SwapSkill exchanges entries between the two lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A pokemon the player owns: species (hashId), level, exp, health, stats and skills.
/// </summary>
[Serializable]
public class PokemonData
{
    public const int MaxSkillEquiped = 4;
    public const int MaxIndividual = 31;
    public const int TemperCount = 6;

    public int hashId;
    public int lv = 1;
    public int exp;
    public int hp;
    public int temper;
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
        return Localization.Get("k_data_temper" + temper);
    }

    public PokemonAbility GetAbility()
    {
        PokemonAbility baseAbility = GetDatabase().baseAbility;
        PokemonAbility ability = new PokemonAbility();
        // Health adds lv + 5 on top of Stat's own +5; with base 50, iv 31, ev 100 at lv 50, Stat
        // gives 83 and health is 83 + 55 = 138.
        ability.health = Stat(baseAbility.health, individual.health, struggling.health) + lv + 5;
        ability.attack = Stat(baseAbility.attack, individual.attack, struggling.attack);
        ability.defence = Stat(baseAbility.defence, individual.defence, struggling.defence);
        ability.specificAttack = Stat(baseAbility.specificAttack, individual.specificAttack, struggling.specificAttack);
        ability.specificDefence = Stat(baseAbility.specificDefence, individual.specificDefence, struggling.specificDefence);
        ability.speed = Stat(baseAbility.speed, individual.speed, struggling.speed);
        return ability;
    }

    private int Stat(int baseValue, int iv, int ev)
    {
        // Integer arithmetic truncates each step: base 50, iv 31, ev 100, lv 50 gives (100 + 31 +
        // 25) * 50 / 100 + 5 = 7800 / 100 + 5 = 83.
        return (2 * baseValue + iv + ev / 4) * lv / 100 + 5;
    }

    private ExpSettings GetExpSettings()
    {
        return PokemonMgr.Instance.GetExpSettings(GetDatabase().expRare);
    }

    public int GetExp()
    {
        return exp;
    }

    public int GetExpNeed()
    {
        ExpSettings es = GetExpSettings();
        // A table with N entries allows levels up to N + 1, so 99 entries cap the level at 100; at
        // the cap the last entry is returned instead.
        int maxLv = es.data.Count + 1;
        return lv < maxLv ? es.GetExp(lv, lv + 1) : es.data[es.data.Count - 1];
    }

    public void ApplyExpUp(int value)
    {
        int maxLv = GetExpSettings().data.Count + 1;
        if (lv >= maxLv)
        {
            return;
        }
        exp += value;
        bool up = false;
        // GetExpNeed is read again on each pass because it depends on lv, so one large gain can
        // raise several levels; if the needs were 100 then 120, a total of 280 exp ends as 60 exp,
        // two levels higher.
        while (lv < maxLv && exp >= GetExpNeed())
        {
            exp -= GetExpNeed();
            lv++;
            up = true;
        }
        if (lv >= maxLv)
        {
            // Exp left over at the level cap is discarded, so a maxed pokemon keeps exp at 0.
            exp = 0;
        }
        if (up)
        {
            ResetHpAndPP();
        }
    }

    public void CalFeedExp(int value)
    {
        ApplyExpUp(value);
    }

    public void ResetHpAndPP()
    {
        hp = GetAbility().health;
        foreach (SkillData sd in skillEquiped)
        {
            sd.times = sd.GetDatabase().times;
        }
        foreach (SkillData sd in skillLearned)
        {
            sd.times = sd.GetDatabase().times;
        }
    }

    public bool IsFullHpAndPP()
    {
        // Only the equipped skills are checked here, while ResetHpAndPP refills both lists.
        return hp >= GetAbility().health && skillEquiped.TrueForAll(sd => sd.times >= sd.GetDatabase().times);
    }

    public void SwapSkill(int equipedId, int learnedId)
    {
        // Matches the first skill with each hashId; if either id is not found, nothing changes.
        int equipedIndex = skillEquiped.FindIndex(s => s.hashId == equipedId);
        int learnedIndex = skillLearned.FindIndex(s => s.hashId == learnedId);
        if (equipedIndex < 0 || learnedIndex < 0)
        {
            return;
        }
        SkillData sd = skillEquiped[equipedIndex];
        skillEquiped[equipedIndex] = skillLearned[learnedIndex];
        skillLearned[learnedIndex] = sd;
    }

    public List<SkillData> TryLearnNewSkill()
    {
        List<SkillData> learned = new List<SkillData>();
        foreach (ActiveLearnSkill ls in GetDatabase().skills)
        {
            // Skips skills above the current level and skills already in either list, so repeated
            // calls add nothing twice; the returned list holds only the skills newly added, and is
            // empty when there are none.
            if (ls.levelNeed > lv || skillEquiped.Exists(s => s.hashId == ls.skillId) || skillLearned.Exists(s => s.hashId == ls.skillId))
            {
                continue;
            }
            SkillDataInDB db = SkillDataMgr.Instance.GetData(ls.skillId);
            if (db == null)
            {
                UnityEngine.Debug.LogWarning("[Error] no skill " + ls.skillId + " for pokemon " + hashId);
                continue;
            }
            SkillData sd = db.GetSkillData();
            if (skillEquiped.Count < MaxSkillEquiped)
            {
                skillEquiped.Add(sd);
            }
            else
            {
                skillLearned.Add(sd);
            }
            learned.Add(sd);
        }
        return learned;
    }

    public void SetSkillEquipedPP(List<SkillData> skills)
    {
        foreach (SkillData s in skills)
        {
            // Only equipped skills with a matching hashId take the given times; entries in skills
            // that match none are ignored.
            SkillData sd = skillEquiped.Find(k => k.hashId == s.hashId);
            if (sd != null)
            {
                sd.times = s.times;
            }
        }
    }
}
