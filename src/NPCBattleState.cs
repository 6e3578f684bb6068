/// <summary>
/// What talking to an NPC leads to.
/// </summary>
public enum NPCBattleState
{
    Normal,
    DoNotBattle,
    BattleAndGetAwards,
    BattleAndSendMissionParam,
}
