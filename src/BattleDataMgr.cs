/*
 * Battle tables kept in a ScriptableObject asset, which is loaded from Resources the first time
 * Instance is read. Each lookup searches its list linearly and falls back to a neutral value: a
 * scale of 1 for a missing attribute or rank row, and odds of 0 for missing rank odds. Ranks are
 * clamped to plus or minus maxRank before any lookup.
 */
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

    public List<AttributeScale> attributeScales = new List<AttributeScale>();
    public List<RankPairScale> rankScales = new List<RankPairScale>();
    public List<RankPairOdds> criticalOdds = new List<RankPairOdds>();
    public List<RankPairOdds> dodgeOdds = new List<RankPairOdds>();
    public List<SkillRanks> skillRanks = new List<SkillRanks>();
    public float criticalScale = 1.5f;
    public float sameAttributeScale = 1.5f;
    public int maxRank = 6;

    public void Init()
    {
    }

    public float GetAttributeScale(int attack, int defence)
    {
        AttributeScale row = attributeScales.Find(a => a.attack == attack);
        // A missing attacker row, or a defender index outside the row, counts as a neutral 1.
        if (row == null || defence < 0 || defence >= row.scales.Count)
        {
            return 1f;
        }
        return row.scales[defence];
    }

    public float GetRankScale(int rank)
    {
        // With maxRank 6, a rank of 9 looks up row 6 and a rank of -9 looks up row -6.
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

    public float GetCatchOdds(float ballRate, float healthRate)
    {
        // The catch chance falls as health rises: ballRate / 3 at full health and ballRate at zero
        // health, clamped to 0–1. For example, ballRate 0.9 at half health gives 0.9 * 2 / 3 =
        // 0.6.
        return Mathf.Clamp01(ballRate * (3f - 2f * Mathf.Clamp01(healthRate)) / 3f);
    }

    public SkillRanks GetSkillRanks(int skillId)
    {
        return skillRanks.Find(s => s.skillId == skillId);
    }
}
