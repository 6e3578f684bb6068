/*
 * A battle's copy of one pokemon, built from saved PokemonData, holding its health, stats, ranks
 * and cloned skills and driving its FightElvesControl sprite. Every GeneratePokemon call registers
 * the new instance in a static list, which GetPkmSize counts from until Clear empties it.
 * ChangeHealth and ApplyDamage set deaded and refresh the health bar. ApplyEnterRoom creates the
 * controller, and leaving, dying and being captured hand it back through Nonuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pokemon in a battle: its health, stats, skills and the sprite that shows it.
/// </summary>
public class BattlePkm
{
    /// <summary>
    /// Holds every pokemon made since the last Clear, across both sides, and GetPkmSize counts from
    /// it.
    /// </summary>
    private static List<BattlePkm> pkms = new List<BattlePkm>();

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

    public PokemonData data;
    public PokemonAbility ability;
    public int attribute;
    public int attribute2;
    public ModifyRanks ranks = new ModifyRanks();
    /// <summary>
    /// Records the factor ScaleStats last applied; the stats have already been multiplied by it.
    /// </summary>
    public float statScale = 1f;
    public int sceneIndex;
    public bool entered;
    public bool captured;
    /// <summary>
    /// Indices into skills, which NextSkillIndex walks in a cycle; BattlePlayer fills this only for
    /// AI pokemons.
    /// </summary>
    public List<int> skillOrder = new List<int>();
    private int orderIndex;

    public static BattlePkm GeneratePokemon(PokemonData data, bool left)
    {
        BattlePkm pkm = new BattlePkm();
        PokemonDataInDB db = data.GetDatabase();
        pkm.data = data;
        pkm.hashId = data.hashId;
        pkm.teamLeft = left;
        pkm.level = data.lv;
        pkm.pkmName = db.GetName();
        pkm.icon = db.icon;
        pkm.attribute = db.attribute;
        pkm.ability = data.GetAbility();
        pkm.maxHealth = pkm.ability.health;
        // Saved hp is clamped to the current max health, so a pokemon with zero hp enters already
        // dead.
        pkm.health = Mathf.Clamp(data.hp, 0, pkm.ability.health);
        pkm.deaded = pkm.health <= 0;
        foreach (SkillData sk in data.skillEquiped)
        {
            pkm.skills.Add(sk.Clone());
        }

        // What beating it is worth: its species' exp per level, and its species' effort values.
        pkm.exp = db.baseExp * pkm.level;
        pkm.struggling = db.struggling.Clone();

        pkms.Add(pkm);
        return pkm;
    }

    public static void Clear()
    {
        pkms.Clear();
    }

    public static int GetPkmSize(bool left, bool right, bool aliveOnly)
    {
        // Each pokemon is counted by its side flag, so GetPkmSize(true, false, true) counts the
        // left side's living pokemons.
        return pkms.FindAll(p => (p.teamLeft ? left : right) && (!aliveOnly || !p.deaded)).Count;
    }

    public float GetHealthRate()
    {
        // A max health of 0 or less reads as a rate of 0 instead of dividing by zero.
        return maxHealth <= 0 ? 0f : health / maxHealth;
    }

    public void ScaleStats(float scale)
    {
        statScale = scale;
        // Each stat is rounded on its own, for example attack 50 at scale 1.5 becomes 75. Health
        // is scaled and rounded too, and max health then follows the scaled ability.
        ability.health = Mathf.RoundToInt(ability.health * scale);
        ability.attack = Mathf.RoundToInt(ability.attack * scale);
        ability.defence = Mathf.RoundToInt(ability.defence * scale);
        ability.specificAttack = Mathf.RoundToInt(ability.specificAttack * scale);
        ability.specificDefence = Mathf.RoundToInt(ability.specificDefence * scale);
        ability.speed = Mathf.RoundToInt(ability.speed * scale);
        health = Mathf.Round(health * scale);
        maxHealth = ability.health;
    }

    public float GetSpeed()
    {
        return ability.speed * BattleDataMgr.Instance.GetRankScale(ranks.SPE);
    }

    public int NextSkillIndex()
    {
        // Tries at most one full round of skillOrder, resuming where the last call stopped and
        // skipping entries that are out of range or have no times left. For example, with order
        // [2, 0] and skill 2 used up, the first call passes over 2 and returns 0.
        for (int i = 0; i < skillOrder.Count; i++)
        {
            int index = skillOrder[orderIndex++ % skillOrder.Count];
            if (index >= 0 && index < skills.Count && skills[index].times > 0)
            {
                return index;
            }
        }
        // When no order entry is usable, the first skill with times left is chosen; if no skill
        // has any, index 0 is returned.
        int any = skills.FindIndex(s => s.times > 0);
        return any >= 0 ? any : 0;
    }

    public void AddRanks(ModifyRanks delta)
    {
        int max = BattleDataMgr.Instance.maxRank;
        // After the delta is added, each rank is clamped to plus or minus maxRank, and the
        // sprite's rank icons are redrawn.
        ranks.AddValue(delta);
        ranks.ATK = Mathf.Clamp(ranks.ATK, -max, max);
        ranks.DEF = Mathf.Clamp(ranks.DEF, -max, max);
        ranks.SATK = Mathf.Clamp(ranks.SATK, -max, max);
        ranks.SDEF = Mathf.Clamp(ranks.SDEF, -max, max);
        ranks.SPE = Mathf.Clamp(ranks.SPE, -max, max);
        ranks.CRI = Mathf.Clamp(ranks.CRI, -max, max);
        ranks.DEX = Mathf.Clamp(ranks.DEX, -max, max);
        if (controller != null)
        {
            controller.RefreshIcons(string.Empty, ranks.GetIcons());
        }
    }

    public void ChangeHealth(int delta)
    {
        // Healing and hurting both clamp health to 0..maxHealth, and reaching 0 marks the pokemon
        // dead.
        health = Mathf.Clamp(health + delta, 0f, maxHealth);
        deaded = health <= 0;
        RefreshHPBar();
    }

    public LeftPairTarget GetLeftPairTarget()
    {
        return new LeftPairTarget(teamLeft, sceneIndex);
    }

    public void SetUpSceneIndex(int index)
    {
        sceneIndex = index;
    }

    public void SetUpPlayerId(int id)
    {
    }

    public UIPkmNotInBag GetUIData()
    {
        return new UIPkmNotInBag()
        {
            level = level,
            attribute = attribute,
            attribute2 = attribute2,
            hp = Mathf.CeilToInt(health),
            maxHp = (int)maxHealth,
            pkmIcon = icon,
            pkmName = pkmName,
            teamLeft = teamLeft
        };
    }

    public void ApplyDamage(SkillDmg dmg)
    {
        if (dmg.missed)
        {
            return;
        }
        // A miss changes nothing. Otherwise health drops by the damage, floored at 0.
        health = Mathf.Max(0f, health - dmg.damage);
        deaded = health <= 0;
        RefreshHPBar();
    }

    private void RefreshHPBar()
    {
        // Only an in-use sprite animates, and playingHPBarAnim stays set until the sprite's
        // refresh calls back.
        if (controller == null || !controller.isUse)
        {
            return;
        }
        playingHPBarAnim = true;
        controller.Refresh(GetUIData(), () => playingHPBarAnim = false);
    }

    public void ApplyDead(Action done)
    {
        deaded = true;
        // Without an in-use sprite, done runs at once.
        if (controller != null && controller.isUse)
        {
            controller.Nonuse(done);
        }
        else
        {
            LogicHelper.ExcuteCB(done);
        }
    }

    public void ApplyEnterRoom(Action done, Action started)
    {
        entered = true;
        // The texture is the back view for the left side and the head view for the right, picked
        // by hashId.
        Texture tex = Resources.Load<Texture>((teamLeft ? "moster_back" : "moster_head") + hashId);
        controller = FightScenes.Instance.AddElvesControl(tex, GetUIData(), sceneIndex, teamLeft, done);
        controller.RefreshIcons(string.Empty, ranks.GetIcons());
        LogicHelper.ExcuteCB(started);
    }

    public void ApplyLeaveRoom(Action done)
    {
        // Needs a prior ApplyEnterRoom, because the controller is used directly. It is cleared
        // before Nonuse, so the pokemon has no sprite from this point on.
        FightElvesControl ctrl = controller;
        controller = null;
        ctrl.Nonuse(done);
    }

    public void ApplyCaptured(bool success, Action done)
    {
        // The captured flag is set and the sprite released only after the catch animation ends,
        // and only on success; done runs in either case.
        FightScenes.Instance.CatchElves(controller, success, () =>
        {
            if (success)
            {
                captured = true;
                controller.Nonuse(null);
            }
            LogicHelper.ExcuteCB(done);
        });
    }

    public void Release()
    {
        controller = null;
        data = null;
    }
}
