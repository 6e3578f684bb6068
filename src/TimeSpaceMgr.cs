using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The time-space tower (Resources/TimeSpaceMgr.json): its menu, its layers and god room, the gates
/// that lead up a layer or out, and the cooldown between entries (by entries made today).
/// </summary>
public class TimeSpaceMgr : MonoSingleton<TimeSpaceMgr>
{
    public const int MaxLayer = 30;

    public List<TimeSpaceCD> cds = new List<TimeSpaceCD>();
    public FastTravelPoint layerPoint;
    public FastTravelPoint godRoomPoint;
    public FastTravelPoint exitPoint;
    public int upGateX;
    public int exitGateX;

    public void Init()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("TimeSpaceMgr").text, this);
    }

    /// <summary>
    /// The cooldown after the given number of entries today.
    /// </summary>
    public TimeSpaceCD GetCD(int layer, int inCount)
    {
        return cds[Mathf.Min(inCount, cds.Count - 1)];
    }

    public void OpenUIMenu()
    {
        GameUIControl.Instance.NotAllowControl();
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_timespace, null);
    }

    /// <summary>
    /// Takes the player to a layer reached before; false if it is not open yet.
    /// </summary>
    public bool EnterLayer(int layer)
    {
        TSLayerData data = DataManager.I.currData.tsLayerData;
        if (layer < 1 || layer > data.maxLayer)
        {
            return false;
        }
        data.currLayer = layer;
        Travel(layerPoint, layer);
        return true;
    }

    /// <summary>
    /// Takes the player to the god room, open once the last layer is reached.
    /// </summary>
    public bool EnterGodRoom()
    {
        if (DataManager.I.currData.tsLayerData.maxLayer < MaxLayer)
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k900031"));
            return false;
        }
        DataManager.I.currData.tsLayerData.currLayer = MaxLayer + 1;
        Travel(godRoomPoint, MaxLayer + 1);
        return true;
    }

    /// <summary>
    /// The player asks at a gate of the tower: the up gate leads a layer up, the exit gate out.
    /// </summary>
    public bool TryTriggerClickEvent(int x, RoleDir dir)
    {
        TSLayerData data = DataManager.I.currData.tsLayerData;
        if (dir != RoleDir.up || data.currLayer < 1)
        {
            return false;
        }
        if (x == exitGateX)
        {
            data.currLayer = 0;
            Travel(exitPoint, 0);
            return true;
        }
        if (x == upGateX && data.currLayer < MaxLayer)
        {
            data.currLayer++;
            data.maxLayer = Mathf.Max(data.maxLayer, data.currLayer);
            Travel(layerPoint, data.currLayer);
            return true;
        }
        return false;
    }

    private void Travel(FastTravelPoint point, int layer)
    {
        MapManager.Instance.FastTravel(point, null, () =>
        {
            UISingleton<UITimeSpaceLayer>.Instance.UpdatePanel(layer);
            DataManager.I.TrySaveGameData(null);
        });
    }
}
