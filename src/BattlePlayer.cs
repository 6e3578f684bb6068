using System.Collections.Generic;

/// <summary>
/// A side of a battle: its pokemons, and whether the player or the AI picks its actions.
/// </summary>
public class BattlePlayer
{
    public bool isSelf;
    public List<BattlePkm> pokemons = new List<BattlePkm>();

    public static BattlePlayer GenerateSelfPlayer()
    {
        throw new System.NotImplementedException();
    }

    public static BattlePlayer GenerateAIPlayer(List<int> aiIds, bool rare)
    {
        throw new System.NotImplementedException();
    }

    public static BattlePlayer GenerateCelestialMonsterChallangeSelfPlayer(float statScale, string monsterName)
    {
        throw new System.NotImplementedException();
    }

    public static BattlePlayer GenerateCelestialMonsterPlayer(List<int> aiIds, bool rare)
    {
        throw new System.NotImplementedException();
    }
}
