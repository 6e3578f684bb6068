using UnityEngine;

/// <summary>
/// The areas' names, and which area's name was shown last.
/// </summary>
public class AreaItemManager : MonoSingleton<AreaItemManager>
{
    public GameAreaType AlreadyShow = GameAreaType.Undefined;

    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public bool IsExistArea(GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public string GetAreaName(GameAreaType area)
    {
        throw new System.NotImplementedException();
    }
}
