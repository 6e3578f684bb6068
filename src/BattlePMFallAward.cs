/*
 * Turns defeated battle Pokémon into rewards in two stages. GetPMAward and GetGodPMAward roll each
 * Pokémon's AI-settings drops into the parallel awardIds and awardAmounts lists of a BattleResult.
 * PMFallAwards later walks those lists, credits the save data and queues award icons.
 * GodPMFallAwards and CopyBossFallAwards skip the BattleResult and credit the save data and award
 * display directly. GodPMFallAwards sizes its reward by the target's remaining health, and
 * CopyBossFallAwards draws from a table picked by the current copy-boss index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattlePMFallAward
{
    /// <summary>
    /// Appends to the result's award lists without clearing them, so calling it twice for one
    /// battle rolls and records the drops twice.
    /// </summary>
    public static void GetGodPMAward(BattleResult battleResult, List<BattlePkm> pokemons)
    {
        PokemonMgr pm = PokemonMgr.Instance;
        for(int i = 0; i < pokemons.Count; ++i)
        {
            BattlePkm pkm = pokemons[i];
            PokemonAISettings settings = pm.GetPokemonAISettings(pkm.pmAiSettingID);
            // Gold is rolled before items, so each Pokémon's gold entry comes just before its item
            // entries in the award lists.
            Gold(settings, battleResult);
            Item(settings, battleResult);
        }
    }

    public static void GetPMAward(BattleResult battleResult, List<BattlePkm> pokemons)
    {
        PokemonMgr pm = PokemonMgr.Instance;
        for (int i = 0; i < pokemons.Count; ++i)
        {
            BattlePkm pkm = pokemons[i];
            PokemonAISettings settings = pm.GetPokemonAISettings(pkm.pmAiSettingID);
            Gold(settings, battleResult);
            Item(settings, battleResult);
        }
    }

    private static void Gold(PokemonAISettings pmAI, BattleResult battleResult)
    {
        // Only a positive roll is recorded, so a zero or negative gold roll adds nothing to either
        // list.
        int gold = pmAI.goldFall.GetGold();
        if (gold > 0)
        {
            // Id and amount are always added together; PMFallAwards relies on both lists having
            // the same length and order.
            battleResult.awardIds.Add(4001);
            battleResult.awardAmounts.Add(gold);
        }
    }

    private static void Item(PokemonAISettings pmAI, BattleResult battleResult)
    {
        // Type 1 rolls every entry in itemFallList independently and may add several items; any
        // other value picks a single entry by weight.
        if(pmAI.itemFallType == 1)
        {
            RandomType(pmAI, battleResult);
        }
        else
        {
            WeightType(pmAI, battleResult);
        }
    }

    private static void RandomType(PokemonAISettings pmAI, BattleResult battleResult)
    {
        for (int i = 0; i < pmAI.itemFallList.Count; ++i)
        {
            ItemFall itemfall = pmAI.itemFallList[i];
            // Each entry rolls its own amount, and only entries that roll above zero are recorded.
            int amount = itemfall.GetItem();
            if (amount > 0)
            {
                battleResult.awardIds.Add(itemfall.itemID);
                battleResult.awardAmounts.Add(amount);
            }
        }
    }

    private static void WeightType(PokemonAISettings pmAI, BattleResult battleResult)
    {
        // Only one entry is chosen from the whole list, and its curRandomValue is used as the
        // amount.
        ItemFall itemfall = ItemFall.GetItem(pmAI.itemFallList);
        if (itemfall.curRandomValue > 0)
        {
            battleResult.awardIds.Add(itemfall.itemID);
            battleResult.awardAmounts.Add(itemfall.curRandomValue);
        }
    }

    public static void PMFallAwards(BattleResult battleResult)
    {
        GameData gd = DataManager.I.currData;
        GetAwardsManager ga = MonoSingleton<GetAwardsManager>.Instance;
        ItemMgr im = MonoSingleton<ItemMgr>.Instance;
        for (int i = 0; i < battleResult.awardIds.Count; ++i)
        {
            int id = battleResult.awardIds[i];
            int amount = battleResult.awardAmounts[i];
            // Id 4001 is the same id that Gold writes, so these entries go to ChangeGold and a
            // fixed coin icon rather than to the item inventory.
            if (id == 4001)
            {
                gd.ChangeGold(amount);
                //界面
                ga.SetAwardsItem(amount, "icon_Resource_jinbi", Localization.Get("k80001"), 0);
            }
            else
            {
                // The inventory is updated before the item lookup, so an id that ItemMgr cannot
                // find is still credited but shows no award icon.
                gd.UpdateItemAmount(id, amount);
                //界面
                Item item = im.GetItem(id);
                if (item != null)
                {
                    string iconName = item.database.icon;
                    string itemName = item.GetName();
                    ga.SetAwardsItem(amount, iconName, itemName, id);
                }
            }
        }
    }

    public static void GodPMFallAwards(BattleResult battleResult, List<BattlePkm> pokemons)
    {
        GameData gd = DataManager.I.currData;
        GetAwardsManager ga = MonoSingleton<GetAwardsManager>.Instance;
        ItemMgr im = MonoSingleton<ItemMgr>.Instance;

        BattlePkm pkm;
        //个数
        int awardsNum = 0;
        //物品id
        int itemId = 0;
        for(int j = 0; j < pokemons.Count; j++)
        {
            pkm = pokemons[j];

            float hpRate = pkm.GetHealthRate();
            // The lower the remaining health rate, the more items are given. For example, a rate
            // of 0.25 gives 3 items, and 0.45 gives 1. At 0.5 or above, 1 item is given only on
            // the first battle with this hashId; otherwise the Pokémon is skipped.
            if (hpRate <= 0.1F) { awardsNum = 7; }
            else if (hpRate > 0.1F && hpRate <= 0.2f) { awardsNum = 5; }
            else if (hpRate > 0.2F && hpRate <= 0.3f) { awardsNum = 3; }
            else if (hpRate > 0.3f && hpRate <= 0.4f) { awardsNum = 2; }
            else if (hpRate > 0.4f && hpRate < 0.5f) { awardsNum = 1; }
            else if (DataManager.I.currData.isTheFirstToBattleWithMonster(pkm.hashId)) { awardsNum = 1; }
            else { continue; }

            // Maps the defeated Pokémon's hashId to the item id that is credited and shown.
            switch (pkm.hashId)
            {
                case 10070:
                    itemId = 3147;
                    break;
                case 10071:
                    itemId = 3148;
                    break;
                case 10072:
                    itemId = 3149;
                    break;
                case 10073:
                    itemId = 3150;
                    break;
                case 10089:
                    itemId = 3151;
                    break;
                case 10108:
                    itemId = 3152;
                    break;
                case 10127:
                    itemId = 3153;
                    break;
                case 10178:
                    itemId = 3164;
                    break;
            }

            gd.UpdateItemAmount(itemId, awardsNum);

            //界面
            Item item = im.GetItem(itemId);
            if (item != null)
            {
                string iconName = item.database.icon;
                string itemName = item.GetName();
                ga.SetAwardsItem(awardsNum, iconName, itemName, itemId);
            }
        }
    }

    public static void CopyBossFallAwards(List<BattlePkm> pokemons)
    {
        GameData gd = DataManager.I.currData;
        GetAwardsManager ga = MonoSingleton<GetAwardsManager>.Instance;
        CopyBossDataMgr cdm = CopyBossDataMgr.Instance;

        //记录物品基础id

        List<int> awardIdList = cdm.GetAwardDataMgr()[DataManager.I.currData.CopyBossIndex - 1].awardIdList;

        for (int j = 0; j < awardIdList.Count; j++)
        {
            // Both arguments are ints, so the draw is a whole number from 0 to 99. A chance value
            // of 30 passes on draws 0 through 30.
            float random = Random.Range(0, 100);
            int index = DataManager.I.currData.CopyBossIndex - 1;
           
            // The award ids come from entry CopyBossIndex - 1, while chance, count, icon, name and
            // credited id come from the entry chosen through kaiqiSuoyinList. All of them are read
            // at the same position j.
            if (random <= cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].awardGailvList[j])
            {
                int amount = cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].awardCountList[j];
                string awardIconStr = cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].awardIconList[j];
                string awardNameStr = cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].awardNameList[j];

                // The displayed id is awardIdList[j], but what is actually credited depends on
                // addAwardIdList[j] below.
                ga.SetAwardsItem(amount, awardIconStr, awardNameStr, awardIdList[j]);
                if (cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].addAwardIdList[j] == 4001)
                {
                    gd.ChangeGold(amount);
                }
                else if (cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].addAwardIdList[j] == 4002)
                {
                    // Id 4002 is added straight to exp2 instead of going through UpdateItemAmount.
                    gd.exp2 = gd.exp2 + amount;
                }
                else
                {
                    gd.UpdateItemAmount(cdm.GetAwardDataMgr()[DataManager.I.currData.kaiqiSuoyinList[DataManager.I.currData.GetKaiqiList(index)]].addAwardIdList[j], amount);
                }
               
            }

        }
    }


    
}
