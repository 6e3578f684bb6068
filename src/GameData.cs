/*
 * Holds the whole save as public serializable fields, plus helpers that read and change them.
 * Money changes are clamped at zero. The party holds up to PartySize pokemon, and further captures
 * go to the box. UpdateItemAmount adds a bag entry only when the id has none and drops an entry
 * once its amount falls to zero. The three Get...LoadData methods look up a record by its key, and
 * when none exists they create a default one and store it, so it is saved with the rest.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's save: party and box, money, bag, NPC and mission records, the player's place,
/// and the flags and counters the screens keep. DataManager writes and reads it as JSON.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// Party size; CapturePokemon sends the seventh and later pokemon to the box.
    /// </summary>
    public const int PartySize = 6;

    public string playerName = "";
    public string rivalName = "";
    public PlayerType mType = PlayerType.Boy;

    public int gold;
    public int diamond;
    public int exp2;
    public int achiPoint;

    public List<PokemonData> pokemons = new List<PokemonData>();
    public List<PokemonData> store = new List<PokemonData>();
    public List<ItemData> items = new List<ItemData>();
    public List<NPCLoadData> npcLoadDatas = new List<NPCLoadData>();
    public List<NPCLoadData> taskNPCLoadDatas = new List<NPCLoadData>();
    public List<ItemLoadData> itemLoadDatas = new List<ItemLoadData>();
    public List<MissionData> missions = new List<MissionData>();
    public HenchmanLoadData henchmanData;

    public MapAreaType mapType = MapAreaType.TM_TEST;
    public GameAreaType areaType = GameAreaType.TEST_T1_H1_L2;
    public int x;
    public int y;
    public RoleDir direction = RoleDir.down;
    public int inLayer = 9;
    public PlayState playState = PlayState.idle;
    public FastTravelPoint quickRetuenPos;
    public List<MapActNode> mapActAreas = new List<MapActNode>();
    public List<LMaskActNode> lMaskActNodes = new List<LMaskActNode>();
    public int stepCounter100;
    public int noEncountCount;
    public int currentFloor_windCity;

    public bool CoinLotteryForFree = true;
    public bool DiamondLotteryForFree = true;

    public bool isChallangeFireCelestialMonster;
    public bool isChallangeWoodCelestialMonster;
    public bool isChallangeWaterCelestialMonster;
    public bool isChallangeWindCelestialMonster;
    public bool isChallangeMachineCelestialMonster;
    public bool isChallangeThunderCelestialMonster;
    public bool isChallangeSoilCelestialMonster;
    public bool isChallangeWrestleCelestialMonster;
    public bool isChallangeLightMonster;
    public bool isChallangeDarkMonster;
    public bool canChallangeThunderCelestialMonster;
    public int challangeCelestialMonsterCount;
    public int challangeWaterCelestialMonsterCount;
    public int successChallangeWaterCelestialMonsterCount = 1;
    public int fireInspire;
    public int woodInspire;
    public int waterInspire;
    public int windInspire;
    public int machineInspire;
    public int thunderInspire;
    public int soilInspire;
    public int WrestleInspire;
    public int timeSpaceInspire;
    /// <summary>
    /// Hash ids of pokemon already fought, filled by isTheFirstToBattleWithMonster.
    /// </summary>
    public List<int> battledMonsters = new List<int>();

    public TSLayerData tsLayerData = new TSLayerData();
    public string timeSpaceCDTime = "0";
    public int timeSpaceInCount;

    public string nami_cd = "";
    public bool event_k10098;

    public int CopyBossIndex = 1;
    public bool SelfWin;
    public List<int> kaiqiSuoyinList = new List<int>();
    /// <summary>
    /// Star count for each copy-boss index, grown by SetStarLevel.
    /// </summary>
    public List<int> starLevels = new List<int>();

    public List<int> GiftID = new List<int>();
    public bool isCanClickTiaoheBtn = true;

    // achievements: the claimed ones and the counts only they read
    public List<AchievementTool.AchiData> achiDatas = new List<AchievementTool.AchiData>();
    public int openedBoxCount;
    public int timeSpaceSkipCount;

    public int GetGold()
    {
        return gold;
    }

    public void ChangeGold(int amount)
    {
        // Never goes below zero: with 50 gold, ChangeGold(-80) leaves 0.
        gold = Math.Max(0, gold + amount);
    }

    public int GetDiamond()
    {
        return diamond;
    }

    public void ChangeDiamond(int amount)
    {
        // Has the same floor of zero as gold.
        diamond = Math.Max(0, diamond + amount);
    }

    public string GetPlayerIconName()
    {
        return mType == PlayerType.Boy ? "icon_Player_boy" : "icon_Player_girl";
    }

    public string GetRivalIconName()
    {
        // The rival's icon is always of the opposite sex to the player's.
        return mType == PlayerType.Boy ? "icon_Rival_girl" : "icon_Rival_boy";
    }

    // ---- party and box ----

    public PokemonData GetPokemon(int index)
    {
        // Returns null instead of throwing for an index outside the party.
        return index >= 0 && index < pokemons.Count ? pokemons[index] : null;
    }

    public List<PokemonData> GetPokemons()
    {
        return pokemons;
    }

    public bool CapturePokemon(PokemonData pd)
    {
        if (pd == null) return false;
        // Goes to the party first, then to the box; the result is false only for a null pokemon.
        if (pokemons.Count < PartySize) pokemons.Add(pd);
        else store.Add(pd);
        return true;
    }

    public void BagRemovePokemon(PokemonData pd)
    {
        // Only the party is searched, so a pokemon kept in the box is left there.
        pokemons.Remove(pd);
    }

    public void ResetAllHpAndPP()
    {
        pokemons.ForEach(p => p.ResetHpAndPP());
    }

    public bool IsFullHpAndPP()
    {
        // Gives true for an empty party.
        return pokemons.TrueForAll(p => p.IsFullHpAndPP());
    }

    public bool IsHavePkms(int[] ids)
    {
        // Each id must match a hashId in the party or in the box; an empty array gives true.
        return Array.TrueForAll(ids, id => pokemons.Exists(p => p.hashId == id) || store.Exists(p => p.hashId == id));
    }

    public bool isTheFirstToBattleWithMonster(int hashId)
    {
        // Records the id on the first call, so any later call with the same id returns false.
        if (battledMonsters.Contains(hashId)) return false;
        battledMonsters.Add(hashId);
        return true;
    }

    // ---- bag ----

    public void AddItem(ItemData item)
    {
        // Adds the amount through UpdateItemAmount, so an unknown id with an amount of zero or
        // below adds nothing.
        UpdateItemAmount(item.hashId, item.amount);
    }

    public bool HasItem(int hashId)
    {
        return GetItemAmount(hashId) > 0;
    }

    public int GetItemAmount(int hashId, bool unused = true)
    {
        ItemData d = items.Find(i => i.hashId == hashId);
        return d == null ? 0 : d.amount;
    }

    public void UpdateItemAmount(int hashId, int delta)
    {
        // Ids of zero or below are ignored.
        if (hashId <= 0) return;
        ItemData d = items.Find(i => i.hashId == hashId);
        if (d == null)
        {
            // Removing an item that is not in the bag does nothing, so no entry with a negative
            // amount is created.
            if (delta <= 0) return;
            items.Add(new ItemData() { hashId = hashId, amount = delta });
            return;
        }
        d.amount += delta;
        // The entry is dropped once its amount reaches zero or below, e.g. 3 with a delta of -5
        // removes it and leaves no negative remainder.
        if (d.amount <= 0) items.Remove(d);
    }

    public List<ItemData> GetItems(List<int> hashIds)
    {
        List<ItemData> ret = new List<ItemData>();
        foreach (int id in hashIds)
        {
            // Ids that are not in the bag are skipped, so the result can be shorter than hashIds;
            // it keeps their order.
            ItemData d = items.Find(i => i.hashId == id);
            if (d != null) ret.Add(d);
        }
        return ret;
    }

    public List<ItemData> GetTemperItems()
    {
        // Each bag entry is looked up in the item table through ItemMgr; an id missing from the
        // table gives null, which does not match TemperCard.
        return items.FindAll(i => i.Get() is TemperCard);
    }

    public bool HasTemperItems()
    {
        return GetTemperItems().Count > 0;
    }

    // ---- records of NPCs, map objects and places ----

    public NPCLoadData GetTaskNPCLoadData(string nameKey)
    {
        NPCLoadData d = taskNPCLoadDatas.Find(n => n.nameKey == nameKey);
        if (d == null)
        {
            // A new story record starts from RoleManager's default with the area Undefined, so it
            // is not bound to any area.
            d = RoleManager.DefaultLoadData(nameKey, GameAreaType.Undefined);
            taskNPCLoadDatas.Add(d);
            // an NPC placed by its area's record follows its new story record from now on
            NPCBase placed = PlayerControl.Instance == null ? null : RoleManager.Instance.GetNPCByNameKey(nameKey);
            if (placed != null)
            {
                placed.loadData = d;
            }
        }
        return d;
    }

    public NPCLoadData GetNPCLoadData(string nameKey, GameAreaType area)
    {
        // Records are keyed by name and area together, so the same NPC can have a separate record
        // in each area.
        NPCLoadData d = npcLoadDatas.Find(n => n.nameKey == nameKey && n.areaType == area);
        if (d == null)
        {
            d = RoleManager.DefaultLoadData(nameKey, area);
            npcLoadDatas.Add(d);
        }
        return d;
    }

    public ItemLoadData GetItemLoadData(int idInArea, MapAreaType mapArea, GameAreaType gameArea)
    {
        // Records are keyed by the id in the area together with both area types.
        ItemLoadData d = itemLoadDatas.Find(i => i.idInArea == idInArea && i.mapArea == mapArea && i.gameArea == gameArea);
        if (d == null)
        {
            d = new ItemLoadData() { idInArea = idInArea, mapArea = mapArea, gameArea = gameArea };
            itemLoadDatas.Add(d);
        }
        return d;
    }

    public LMaskActNode GetLMaskActNode(int area)
    {
        // Unlike the Get...LoadData methods, this returns null when the area has no node.
        return lMaskActNodes.Find(n => n.areaType == area);
    }

    public LMaskActNode AddLMaskActNode(int area, bool act, float scale, float pow)
    {
        LMaskActNode n = new LMaskActNode() { areaType = area, isActLMask = act, lmScale = scale, lmPow = pow };
        lMaskActNodes.Add(n);
        return n;
    }

    public bool GetPassState(MapAreaType map)
    {
        return false;
    }

    // ---- copy boss ----

    public int GetKaiqiList(int index)
    {
        // Clamps the index to the list's last position: with 3 entries, index 5 gives 2; with an
        // empty list, any index of 0 or more gives -1; a negative index is returned unchanged.
        return index < kaiqiSuoyinList.Count ? index : kaiqiSuoyinList.Count - 1;
    }

    public void SetStarLevel(int index, int stars)
    {
        while (starLevels.Count <= index) starLevels.Add(0);
        // The loop above pads the list with zeros so that the index exists; Max keeps the best
        // result, e.g. a stored 2 and a new 1 leave 2.
        starLevels[index] = Math.Max(starLevels[index], stars);
    }
}
