using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle tables: attribute effectiveness and the like (Resources/BattleDataMgr.json).
/// </summary>
public class BattleDataMgr : ScriptableObject
{
    private static BattleDataMgr _instance;

    public static BattleDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<BattleDataMgr>("BattleDataMgr");
            }
            return _instance;
        }
    }

    /// <summary>One row per attacking attribute; a missing row or column hits normally (1).</summary>
    public List<AttributeScale> attributeScales = new List<AttributeScale>();
    /// <summary>Stat stage → stat scale (ATK, DEF, SATK, SDEF, SPE).</summary>
    public List<RankPairScale> rankScales = new List<RankPairScale>();
    /// <summary>CRI stage → chance of a critical hit.</summary>
    public List<RankPairOdds> criticalOdds = new List<RankPairOdds>();
    /// <summary>DEX stage → chance to dodge a hit.</summary>
    public List<RankPairOdds> dodgeOdds = new List<RankPairOdds>();
    /// <summary>The stat stages of the buff skills.</summary>
    public List<SkillRanks> skillRanks = new List<SkillRanks>();
    public float criticalScale = 1.5f;
    public float sameAttributeScale = 1.5f;
    public int maxRank = 6;

    /// <summary>
    /// The tables are ready once loaded (Instance); nothing more to prepare.
    /// </summary>
    public void Init()
    {
    }

    public float GetAttributeScale(int attack, int defence)
    {
        AttributeScale row = attributeScales.Find(a => a.attack == attack);
        if (row == null || defence < 0 || defence >= row.scales.Count)
        {
            return 1f;
        }
        return row.scales[defence];
    }

    public float GetRankScale(int rank)
    {
        RankPairScale pair = rankScales.Find(r => r.rank == Mathf.Clamp(rank, -maxRank, maxRank));
        return pair == null ? 1f : pair.scale;
    }

    public float GetCriticalOdds(int rank)
    {
        return GetOdds(criticalOdds, rank);
    }

    public float GetDodgeOdds(int rank)
    {
        return GetOdds(dodgeOdds, rank);
    }

    private float GetOdds(List<RankPairOdds> list, int rank)
    {
        RankPairOdds pair = list.Find(r => r.rank == Mathf.Clamp(rank, -maxRank, maxRank));
        return pair == null ? 0f : pair.odds;
    }

    /// <summary>
    /// The chance that a ball of this catch rate (its item's param) catches a pokemon with this health
    /// rate: the ball's rate at no health, a third of it at full health.
    /// </summary>
    public float GetCatchOdds(float ballRate, float healthRate)
    {
        return Mathf.Clamp01(ballRate * (3f - 2f * Mathf.Clamp01(healthRate)) / 3f);
    }

    public SkillRanks GetSkillRanks(int skillId)
    {
        return skillRanks.Find(s => s.skillId == skillId);
    }
}
