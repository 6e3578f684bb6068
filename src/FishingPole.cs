using System.Collections.Generic;

/// <summary>
/// A fishing rod: using it in the quick-use panel fishes in the area (its quality, param, decides what bites).
/// </summary>
public class FishingPole : Item
{
    public enum Enums
    {
        Shabby,
        Nice,
        Best,
    }

    public override void ApplyUsingInPanel()
    {
        PokemonMgr pMgr = PokemonMgr.Instance;
        int aiId = pMgr.GetFishingAIInArea(TransferManager.Instance.currGameArea, (Enums)(int)database.param);
        if (pMgr.GetPokemonAISettings(aiId) == null)
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k_data_nofish"));
            return;
        }
        BattleMgr bMgr = BattleMgr.Instance;
        bMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
        bMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(new List<int>() { aiId }, false));
        bMgr.StartBattle(BattleMode.FieldMonster, FightSceneType.FishFight);
    }
}
