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
        throw new System.NotImplementedException();
    }

    public bool IsGetNewSkill()
    {
        return newSkInfo.Count > 0;
    }
}
