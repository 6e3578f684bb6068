using UnityEngine;

/// <summary>
/// The fruit fields: planting seeds and using water and fertilizer on the field before the player.
/// </summary>
public class FruitLandMgr : MonoSingleton<FruitLandMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public static bool TryClickFruitLand()
    {
        throw new System.NotImplementedException();
    }

    public static void FindFruitLandData(out FruitLandData data)
    {
        throw new System.NotImplementedException();
    }

    public void toPlant(int itemId, string text, FruitLandData land)
    {
        throw new System.NotImplementedException();
    }
}
