/*
 * Holds one side's chosen action for a turn and works out its damage into dmgTargets, one entry
 * per target holding its SkillDmg. CaculateSkill reads the skill from SkillDataMgr and every scale
 * and odds from BattleDataMgr. CaculateSkillForTutorial records a fixed damage instead.
 * GetSkillFxInfo turns the recorded targets into the effect info for the actioner.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a side does in a turn: a skill, a catch, an item, a switch or running away, and what it did.
/// </summary>
public class BattleAction
{
    public MainAction mainAction;
    public LeftPairTarget actioner;
    public LeftPairTarget target;
    public int skillId;
    public int itemId;
    public int pkmIndex;
    public List<DmgTarget> dmgTargets = new List<DmgTarget>();

    public void CaculateSkillForTutorial(int damage)
    {
        dmgTargets.Clear();
        DmgTarget dt = new DmgTarget() { target = target };
        dt.skDmgs.Add(new SkillDmg() { damage = damage });
        dmgTargets.Add(dt);
    }

    public void CaculateSkill(BattlePkm user, BattlePkm targetPkm)
    {
        dmgTargets.Clear();
        SkillDataInDB sk = SkillDataMgr.Instance.GetData(skillId);
        // An unknown skill or a buff skill leaves dmgTargets empty, so no target is damaged.
        if (sk == null || sk.damageType == DamageType.Buff)
        {
            return;
        }
        BattleDataMgr bd = BattleDataMgr.Instance;
        SkillDmg dmg = new SkillDmg();
        // A second attribute multiplies into the type scale, and an attribute2 of 0 or less means
        // the target has none. For example, 2 against the first attribute and 0.5 against the
        // second gives 1.
        dmg.typeScale = bd.GetAttributeScale(sk.attribute, targetPkm.attribute);
        if (targetPkm.attribute2 > 0)
        {
            dmg.typeScale *= bd.GetAttributeScale(sk.attribute, targetPkm.attribute2);
        }
        // Dodge is rolled before anything else. A miss or a zero type scale skips the damage
        // calculation, but the target entry is still recorded.
        if (Random.value < bd.GetDodgeOdds(targetPkm.ranks.DEX))
        {
            dmg.missed = true;
        }
        else if (dmg.typeScale > 0f)
        {
            bool physical = sk.damageType == DamageType.Physical;
            float atk = physical
                ? user.ability.attack * bd.GetRankScale(user.ranks.ATK)
                : user.ability.specificAttack * bd.GetRankScale(user.ranks.SATK);
            float def = physical
                ? targetPkm.ability.defence * bd.GetRankScale(targetPkm.ranks.DEF)
                : targetPkm.ability.specificDefence * bd.GetRankScale(targetPkm.ranks.SDEF);
            // For example, at level 50 with power 80, atk 100 and def 100: (20 + 2) * 80 * 100 /
            // 100 / 50 + 2 = 37.2. A def below 1 counts as 1.
            float baseDmg = (2f * user.level / 5f + 2f) * sk.power * atk / Mathf.Max(1f, def) / 50f + 2f;
            dmg.critical = Random.value < bd.GetCriticalOdds(user.ranks.CRI);
            float scale = dmg.typeScale
                * (sk.attribute == user.attribute ? bd.sameAttributeScale : 1f)
                * (dmg.critical ? bd.criticalScale : 1f)
                * Random.Range(0.85f, 1f);
            // The scale multiplies the type scale, the same-attribute bonus, the critical bonus
            // and a random factor from 0.85 to 1. The result is rounded and never falls below 1,
            // so 37.2 at a scale of 1.5 gives 56.
            dmg.damage = Mathf.Max(1, Mathf.RoundToInt(baseDmg * scale));
        }
        DmgTarget dt = new DmgTarget() { target = target };
        dt.skDmgs.Add(dmg);
        dmgTargets.Add(dt);
    }

    public SkillFxInfo GetSkillFxInfo()
    {
        List<LeftPairTarget> dmgs = new List<LeftPairTarget>();
        foreach (DmgTarget dt in dmgTargets)
        {
            dmgs.Add(dt.target);
        }
        return new SkillFxInfo(actioner, dmgs, new List<LeftPairTarget>(), new List<LeftPairTarget>());
    }
}
