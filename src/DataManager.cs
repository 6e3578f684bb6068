using System;

/// <summary>
/// Holds the player's save (currData): Init loads it or starts a new game, TrySaveGameData writes it.
/// </summary>
public class DataManager
{
    public static readonly DataManager I = new DataManager();

    public GameData currData;

    public void Init()
    {
        throw new NotImplementedException();
    }

    public void TrySaveGameData(Action done)
    {
        throw new NotImplementedException();
    }
}
