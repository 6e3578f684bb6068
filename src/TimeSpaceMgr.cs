/*
 * Moves the player through the time-space tower: outside is layer 0, the layers are 1 to MaxLayer
 * and the god room is MaxLayer + 1. Each move sets currLayer in the save's tsLayerData first.
 * Travel then refreshes the layer panel and saves once the fast travel calls back. maxLayer, which
 * only the up gate raises here, bounds EnterLayer and decides whether the god room opens.
 */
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
        // Overwrites the public fields with the JSON resource's values, so this must run before
        // the other methods read them.
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("TimeSpaceMgr").text, this);
    }

    public TimeSpaceCD GetCD(int layer, int inCount)
    {
        // Past the table's end the last row holds: with three rows, an inCount of 5 gives cds[2].
        return cds[Mathf.Min(inCount, cds.Count - 1)];
    }

    public void OpenUIMenu()
    {
        GameUIControl.Instance.NotAllowControl();
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_timespace, null);
    }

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

    public bool TryTriggerClickEvent(int x, RoleDir dir)
    {
        TSLayerData data = DataManager.I.currData.tsLayerData;
        // Gates act only when facing up inside the tower. In the god room (31) the up gate's check
        // below fails, so only the exit works there.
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
