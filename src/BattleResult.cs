/*
 * Collects a battle's outcome: the winner, the drops and each pokemon's gains. CaculateExpInfos
 * expands each pokemon's exp gain into one ExpInfo per level, from oldLevel to newLevel inclusive.
 */
using System.Collections.Generic;

/// <summary>
/// How a battle ended: the winner, the drops, and what each of the player's pokemons gained.
/// </summary>
public class BattleResult
{
    public bool leftWinner;
    public List<int> awardIds = new List<int>();
    public List<int> awardAmounts = new List<int>();
    public List<UIInfo> baseInfo = new List<UIInfo>();
    public List<GetNewSkillUIInfo> newSkInfo = new List<GetNewSkillUIInfo>();

    public void CaculateExpInfos()
    {
        foreach (UIInfo info in baseInfo)
        {
            info.expInfos.Clear();
            ExpSettings es = PokemonMgr.Instance.GetExpSettings(PokemonMgr.Instance.GetPokemonDataInDB(info.pkmId).expRare);
            for (int lv = info.oldLevel; lv <= info.newLevel; lv++)
            {
                ExpInfo ei = new ExpInfo();
                ei.level = lv;
                // The first level runs from oldExp against expMaxOld, and the last runs from 0 to
                // curExp against expMax. Each level in between fills completely with the species'
                // table value, so going from level 5 to 7 gives three entries, the middle one from
                // 0 to GetExp(6, 7). With no level-up there is a single entry from oldExp to
                // curExp against expMaxOld.
                ei.maxExp = lv == info.oldLevel ? info.expMaxOld : (lv == info.newLevel ? info.expMax : es.GetExp(lv, lv + 1));
                ei.fromExp = lv == info.oldLevel ? info.oldExp : 0;
                ei.toExp = lv == info.newLevel ? info.curExp : ei.maxExp;
                info.expInfos.Add(ei);
            }
        }
    }

    public bool IsGetNewSkill()
    {
        return newSkInfo.Count > 0;
    }
}
