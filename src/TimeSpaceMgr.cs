using UnityEngine;

/// <summary>
/// The time-space tower: its layers, their cooldowns, its gate and its menu.
/// </summary>
public class TimeSpaceMgr : MonoSingleton<TimeSpaceMgr>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public bool EnterLayer(int layer)
    {
        throw new System.NotImplementedException();
    }

    public bool EnterGodRoom()
    {
        throw new System.NotImplementedException();
    }

    public TimeSpaceCD GetCD(int layer, int inCount)
    {
        throw new System.NotImplementedException();
    }

    public void OpenUIMenu()
    {
        throw new System.NotImplementedException();
    }

    public bool TryTriggerClickEvent(int x, RoleDir dir)
    {
        throw new System.NotImplementedException();
    }
}
