using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pokemon in a battle: its health, stats, skills and the sprite that shows it.
/// </summary>
public class BattlePkm
{
    private static List<BattlePkm> pkms = new List<BattlePkm>();

    public int hashId;
    public int pmAiSettingID;
    public string pkmName;
    public string icon;
    public int level;
    /// <summary>The exp the winner gains for beating it.</summary>
    public int exp;
    public float health;
    public float maxHealth;
    public bool teamLeft;
    public bool deaded;
    public bool actionAble = true;
    public bool playingHPBarAnim;
    /// <summary>The effort values the winner gains for beating it.</summary>
    public PokemonAbility struggling = new PokemonAbility();
    public List<SkillData> skills = new List<SkillData>();
    public FightElvesControl controller;

    /// <summary>The pokemon it stands for (the party's own, or the wild one made for the battle).</summary>
    public PokemonData data;
    /// <summary>Its stats in this battle (health is its full health).</summary>
    public PokemonAbility ability;
    public int attribute;
    public int attribute2;
    public ModifyRanks ranks = new ModifyRanks();
    public float statScale = 1f;
    public int sceneIndex;
    /// <summary>Whether it came onto the field (only those gain exp).</summary>
    public bool entered;
    public bool captured;
    /// <summary>The AI's skill order (indexes into skills).</summary>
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

    /// <summary>
    /// Forgets the pokemons of the last battle.
    /// </summary>
    public static void Clear()
    {
        pkms.Clear();
    }

    /// <summary>
    /// The number of pokemons of the last battle on the sides asked for (alive only if asked).
    /// </summary>
    public static int GetPkmSize(bool left, bool right, bool aliveOnly)
    {
        return pkms.FindAll(p => (p.teamLeft ? left : right) && (!aliveOnly || !p.deaded)).Count;
    }

    public float GetHealthRate()
    {
        return maxHealth <= 0 ? 0f : health / maxHealth;
    }

    /// <summary>
    /// Scales its stats (the celestial challenge's inspiration).
    /// </summary>
    public void ScaleStats(float scale)
    {
        statScale = scale;
        ability.health = Mathf.RoundToInt(ability.health * scale);
        ability.attack = Mathf.RoundToInt(ability.attack * scale);
        ability.defence = Mathf.RoundToInt(ability.defence * scale);
        ability.specificAttack = Mathf.RoundToInt(ability.specificAttack * scale);
        ability.specificDefence = Mathf.RoundToInt(ability.specificDefence * scale);
        ability.speed = Mathf.RoundToInt(ability.speed * scale);
        health = Mathf.Round(health * scale);
        maxHealth = ability.health;
    }

    /// <summary>
    /// Its speed now, with its speed stage.
    /// </summary>
    public float GetSpeed()
    {
        return ability.speed * BattleDataMgr.Instance.GetRankScale(ranks.SPE);
    }

    /// <summary>
    /// The index of the AI's next skill: the next of its skill order that has PP left, else the first with PP.
    /// </summary>
    public int NextSkillIndex()
    {
        for (int i = 0; i < skillOrder.Count; i++)
        {
            int index = skillOrder[orderIndex++ % skillOrder.Count];
            if (index >= 0 && index < skills.Count && skills[index].times > 0)
            {
                return index;
            }
        }
        int any = skills.FindIndex(s => s.times > 0);
        return any >= 0 ? any : 0;
    }

    /// <summary>
    /// Adds stat stages, kept within the table's limits, and shows them.
    /// </summary>
    public void AddRanks(ModifyRanks delta)
    {
        int max = BattleDataMgr.Instance.maxRank;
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
        health = Mathf.Max(0f, health - dmg.damage);
        deaded = health <= 0;
        RefreshHPBar();
    }

    private void RefreshHPBar()
    {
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
        if (controller != null && controller.isUse)
        {
            controller.Nonuse(done);
        }
        else
        {
            LogicHelper.ExcuteCB(done);
        }
    }

    /// <summary>
    /// Brings it onto the field (its back faces the player on the left, its head on the right).
    /// </summary>
    public void ApplyEnterRoom(Action done, Action started)
    {
        entered = true;
        Texture tex = Resources.Load<Texture>((teamLeft ? "moster_back" : "moster_head") + hashId);
        controller = FightScenes.Instance.AddElvesControl(tex, GetUIData(), sceneIndex, teamLeft, done);
        controller.RefreshIcons(string.Empty, ranks.GetIcons());
        LogicHelper.ExcuteCB(started);
    }

    /// <summary>
    /// Takes it off the field without fainting (switched out).
    /// </summary>
    public void ApplyLeaveRoom(Action done)
    {
        FightElvesControl ctrl = controller;
        controller = null;
        ctrl.Nonuse(done);
    }

    public void ApplyCaptured(bool success, Action done)
    {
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
