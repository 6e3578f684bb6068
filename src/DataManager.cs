/*
 * Keeps the player's save in memory and moves it to and from a file in the persistent data folder.
 * Init reads the file, deciphers it through DataHandle and turns the JSON back into a GameData; if
 * there is no file, or reading it fails, a new game is built instead. TrySaveGameData goes the
 * other way: it turns currData into JSON, enciphers it and writes the file. Init must run before
 * anything reads currData.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Holds the player's save (currData): Init loads it or starts a new game, TrySaveGameData writes it.
/// The save file is the game data as JSON, enciphered by DataHandle.
/// </summary>
public class DataManager
{
    /// <summary>
    /// The single instance that the rest of the game reaches through DataManager.I.
    /// </summary>
    public static readonly DataManager I = new DataManager();

    public GameData currData;

    // Serializable classes are written field by field, as Unity keeps them.
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "GameData.sav"); }
    }

    public void Init()
    {
        // Cleared first so that a failed read below leaves null and falls through to a new game.
        currData = null;
        if (File.Exists(SavePath))
        {
            try
            {
                string json = DataHandle.Instance.DecryptString(DataHandle.Instance.LoadFile(SavePath));
                currData = JsonConvert.DeserializeObject<GameData>(json, settings);
            }
            catch (Exception e)
            {
                Debug.LogError("[Error] the save cannot be read, a new game starts: " + e.Message);
            }
        }
        if (currData == null)
        {
            currData = NewGame();
            // The new game is written only when there is no file, so an unreadable save stays on
            // disk until the next TrySaveGameData overwrites it.
            if (!File.Exists(SavePath))
            {
                TrySaveGameData(null);
            }
        }
    }

    public void TrySaveGameData(Action done)
    {
        // Runs before serializing, so whatever it records in the save data is part of this write.
        MissionManager.UpdateSaveRecords();
        try
        {
            string json = JsonConvert.SerializeObject(currData, settings);
            DataHandle.Instance.CreateFile(DataHandle.Instance.EncryptString(json), SavePath);
        }
        catch (Exception e)
        {
            Debug.LogError("[Error] the save cannot be written: " + e.Message);
        }
        // The callback runs whether or not the write succeeded; a failure is only logged.
        if (done != null)
        {
            done();
        }
    }

    private static GameData NewGame()
    {
        GameData gd = new GameData();
        gd.playerName = Localization.Get("k_data_player");
        gd.rivalName = Localization.Get("k_data_rival");
        gd.gold = 3000;
        gd.x = 134;
        gd.y = 12;
        // The new player starts with one pokemon, made from data-table entry 10019 with argument
        // 5, and 5 of item 3004.
        gd.CapturePokemon(PokemonMgr.Instance.GetPokemonDataInDB(10019).RandomPokemon(5));
        gd.UpdateItemAmount(3004, 5);
        return gd;
    }
}
