/*
 * Holds the transfer and map-area data and tracks which map area and game area the player is in.
 * Start loads the raw data and builds pairs of linked TransferPoint and TransferPointX objects. It
 * also groups the plain points by map area, so coordinate lookups search only the current map
 * area. SetArea moves the current location, records the visit in save data, updates player
 * permissions, music and the area name, and raises area events. The other queries answer which
 * areas allow flying, reflection, bicycles or light masks, and map game areas to their node lists
 * and localized names.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransferManager : MonoBehaviour
{
    /// <summary>
    /// Transfer points grouped by each point's own map area, built in Start from the raw pair data.
    /// </summary>
    private List<AreaTPData> atpDatas;
    /// <summary>
    /// Raw pair data, read in Start and set to null once it has been turned into linked points.
    /// </summary>
    private List<TPTwain> tpTwains;
    private List<PassCheckNode> checkNodes;
    private List<TaskEventData> taskEventDatas;
    private List<MSTwain> msTwains;
    private List<FastTravelPoint> fastTravelDatas;
    private List<MapAreaNodeData> mapAreaDatas;
    /// <summary>
    /// Node lists for areas and for roles. Lookups search mapAreaDatas first, and GetGameAreas
    /// indexes into both by position.
    /// </summary>
    private List<MapAreaNodeData> mapRoleDatas;
    private List<GameAreaType> allowFlyAreas;
    private List<GameAreaType> allowreflectionAreas;
    private List<GameAreaType> allowBicycleAreas;
    private List<GameAreaType> allCaveAreas;
    private List<GameAreaType> lmaskAreas;
    /// <summary>
    /// Linked TransferPointX objects, kept in one flat list rather than grouped by map area.
    /// </summary>
    private List<TransferPointX> msDatas;

    /// <summary>
    /// Singleton, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static TransferManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Current map area and game area. Only Start and SetArea write them.
    /// </summary>
    public MapAreaType currMapArea
    {
        get;
        private set;
    }

    public GameAreaType currGameArea
    {
        get;
        private set;
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Fills the data lists through ref parameters. Every query method below reads these lists,
        // so the queries depend on Start having run.
        FixedDataMar fdm = ProjFileManager.Instance.fixedDataMar;
        fdm.GetTransferData(ref tpTwains, ref checkNodes, ref msTwains);
        fdm.GetTaskEventData(ref taskEventDatas);
        fdm.GetFastTravelData(ref fastTravelDatas);
        // The allow lists are taken by reference from a Resources asset loaded by name, so
        // membership tests see that asset's lists.
        AreaAllowMar areaAllow = Resources.Load<AreaAllowMar>("AreaAllowOrSetingMar");
        allowFlyAreas = areaAllow.allowFlyAreas;
        allowreflectionAreas = areaAllow.allowreflectionAreas;
        allowBicycleAreas = areaAllow.allowBicycleAreas;
        allCaveAreas = areaAllow.allCaveAreas;
        lmaskAreas = areaAllow.lmaskAreas;
        MapData md = Resources.Load<MapData>(nameof(MapData));
        md.GetMapData(ref mapAreaDatas, ref mapRoleDatas);
        atpDatas = new List<AreaTPData>();
        TransferPoint tp1, tp2;
        // Each pair becomes two points that reference each other. Both are constructed before
        // either Init runs, so each Init can be handed its partner.
        foreach (var twain in tpTwains)
        {
            tp1 = new TransferPoint();
            tp2 = new TransferPoint();
            tp1.Init(twain.tpd1, tp2);
            tp2.Init(twain.tpd2, tp1);
            AddToAreaTP(tp1);
            AddToAreaTP(tp2);
        }
        tpTwains = null;

        // Same pairing for TransferPointX, except the points go into one flat list instead of
        // map-area groups.
        msDatas = new List<TransferPointX>();
        TransferPointX msTp1, msTp2;
        foreach (var twain in msTwains)
        {
            msTp1 = new TransferPointX();
            msDatas.Add(msTp1);
            msTp2 = new TransferPointX();
            msDatas.Add(msTp2);
            msTp1.Init(twain.msd1, msTp2);
            msTp2.Init(twain.msd2, msTp1);
        }
        msTwains = null;

        // The starting location is assigned directly rather than through SetArea. As a result, no
        // area name, music, save record or event fires here.
        currMapArea = MapAreaType.TM_TEST;
        currGameArea = GameAreaType.TEST_T1_H1_L2;
    }

    /// <summary>
    /// Adds the point to the group for its map area, creating a group when that area has none yet.
    /// For example, two points in one map area share one AreaTPData, and a third point in another
    /// area adds a second entry.
    /// </summary>
    private void AddToAreaTP(TransferPoint tp)
    {
        bool isHave = false;
        foreach (var atp in atpDatas)
        {
            if (atp.mMapArea == tp.mapArea)
            {
                atp.transferPoints.Add(tp);
                isHave = true;
                break;
            }
        }

        if (!isHave)
        {
            AreaTPData atp = new AreaTPData(tp.mapArea);
            atpDatas.Add(atp);
            atp.transferPoints.Add(tp);
        }
    }

    #region -- public --

    /// <summary>
    /// These four checks test the current game area against the lists loaded in Start.
    /// </summary>
    public bool IsAllowFly()
    {
        return allowFlyAreas.Contains(currGameArea);
    }

    public bool IsAllowReflection()
    {
        return allowreflectionAreas.Contains(currGameArea);
    }

    public bool IsAllowBicycle()
    {
        return allowBicycleAreas.Contains(currGameArea);
    }

    public bool IsInCave()
    {
        return allCaveAreas.Contains(currGameArea);
    }

    /// <summary>
    /// Reflection is added or removed on the player, and on any henchman, on every call. Bicycle
    /// state is changed only when the current area forbids it: the button is reset and riding is
    /// cancelled. Nothing happens when no player exists.
    /// </summary>
    public void CheckPlayerPermission()
    {
        PlayerControl pc = PlayerControl.Instance;
        if (pc == null)
        {
            return;
        }

        if (IsAllowReflection())
        {
            pc.AddRoleReflection();
            if (pc.henchman != null)
            {
                pc.henchman.AddRoleReflection();
            }
        }
        else
        {
            pc.RemoveRoleReflection();
            if (pc.henchman != null)
            {
                pc.henchman.RemoveRoleReflection();
            }
        }

        if (!IsAllowBicycle())
        {
            Panel_Control.Instance.ResetBicycleBtn(false);
            pc.CancelBicycle();
        }
    }

    /// <summary>
    /// Tests the given area, not the current one, against the light-mask list.
    /// </summary>
    public bool CheckUseLMask(GameAreaType area)
    {
        for (int i = 0, length = lmaskAreas.Count; i < length; i++)
        {
            if (lmaskAreas[i] == area)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first fast-travel entry that matches both the map area and the game area, or
    /// null.
    /// </summary>
    public FastTravelPoint GetFastTravelPoint(MapAreaType mapArea, GameAreaType gameArea)
    {
        foreach (var ftp in fastTravelDatas)//循环体小
        {
            if (ftp.mapArea == mapArea && ftp.gameArea == gameArea)
            {
                return ftp;
            }
        }

        return null;
    }


    /// <summary>
    /// 判断两地图在同一节点
    /// </summary>
    public bool CheckInSameMapPoint(GameAreaType area1, GameAreaType area2)
    {
        // Finds the first node containing area1, looking in area nodes before role nodes, and
        // reports whether area2 is in that same node. If area1 is in an area node and area2 is
        // only in a role node, the result is false. If area1 is in no node, the result is also
        // false.
        foreach (var data in mapAreaDatas)//循环体大
        {
            if (data.gameAreasList.Contains(area1))
            {
                return data.gameAreasList.Contains(area2);
            }
        }
        foreach (var data in mapRoleDatas)
        {
            if (data.gameAreasList.Contains(area1))
            {
                return data.gameAreasList.Contains(area2);
            }
        }

        return false;
    }

    /// <summary>
    /// 地图大节点列表
    /// </summary>
    public List<GameAreaType> GetMapPointAreas(GameAreaType area)
    {
        // Returns the node's own list, not a copy, so changes made by the caller alter the loaded
        // map data. Returns null when the area is in no node.
        foreach (var data in mapAreaDatas)//循环体大
        {
            if (data.gameAreasList.Contains(area))
            {
                return data.gameAreasList;
            }
        }
        foreach (var data in mapRoleDatas)//循环体大
        {
            if (data.gameAreasList.Contains(area))
            {
                return data.gameAreasList;
            }
        }

        return null;
    }

    /// <summary>
    /// 所属大节点类型
    /// </summary>
    public bool GetAreaTypeAndID(GameAreaType area, ref bool isArea, ref int kID)
    {
        // isArea tells which list matched, and kID is that node's kID; an area found only in a
        // role node gives isArea false. An area in no node whose numeric value lies from 575 to
        // 599 inclusive still succeeds, with isArea true and kID 10. On false, the ref arguments
        // keep their incoming values.
        foreach (var data in mapAreaDatas)//循环体大
        {
            if (data.gameAreasList.Contains(area))
            {
                isArea = true;
                kID = data.kID;
                return true;
            }
        }
        foreach (var data in mapRoleDatas)//循环体大
        {
            if (data.gameAreasList.Contains(area))
            {
                isArea = false;
                kID = data.kID;
                return true;
            }
        }

        int aid = (int)area;
        if (aid >= 575 && aid <= 599)
        {
            isArea = true;
            kID = 10;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Array values are positions in the node lists, not kIDs, and an out-of-range value throws.
    /// Node lists are concatenated as they are, so repeated ids or overlapping nodes produce
    /// duplicate entries.
    /// </summary>
    public List<GameAreaType> GetGameAreas(int[] aArr, int[] rArr)
    {
        List<GameAreaType> list = new List<GameAreaType>();
        if (aArr != null)
        {
            foreach (int aId in aArr)
            {
                list.AddRange(mapAreaDatas[aId].gameAreasList);
            }
        }
        if (rArr != null)
        {
            foreach (int rId in rArr)
            {
                list.AddRange(mapRoleDatas[rId].gameAreasList);
            }
        }

        return list;
    }

    /// <summary>
    /// Builds a localization key from the node's kID. An area node with kID 3 gives key k100004,
    /// and a role node with kID 3 gives k101004. An area in no node gives ???.
    /// </summary>
    public string GetGameAreaName(GameAreaType area)
    {
        bool isArea = true;
        int kId = 0;
        if (GetAreaTypeAndID(area, ref isArea, ref kId))
        {
            if (isArea)
            {
                return Localization.Get("k" + (100001 + kId));
            }
            else
            {
                return Localization.Get("k" + (101001 + kId));
            }
        }
        return "???";
    }

    /// <summary>
    /// 判断坐标
    /// </summary>
    public TransferPoint GetTPByPoint(int x, int y)
    {
        // Searches only the current map area's points, skipping closed ones, for a grid cell
        // match. A hit also stores the matched index and sets the partner's entry index through
        // CountPC, so this lookup changes state.
        foreach (var atp in atpDatas)//循环体大
        {
            if (atp.mMapArea == currMapArea)
            {
                foreach (var tp in atp.transferPoints)
                {
                    if (tp.isClosed)
                    {
                        continue;
                    }

                    int length = tp.mapPosList.Count;
                    MapPoint mp;
                    for (int i = 0; i < length; i++)
                    {
                        mp = tp.mapPosList[i];
                        if (mp.x == x && mp.y == y)
                        {
                            tp.CountPC(i);
                            return tp;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 判断坐标
    /// </summary>
    public TransferPointX GetTPByPointX(int x, int y)
    {
        // Same coordinate search over the flat TransferPointX list. Closed points are skipped
        // before the map-area filter, which is applied to each point inside the loop.
        foreach (var tpx in msDatas)
        {
            if (tpx.isClosed)
            {
                continue;
            }

            if (tpx.mapArea == currMapArea)
            {
                int length = tpx.mapPosList.Count;
                MapPoint mp;
                for (int i = 0; i < length; i++)
                {
                    mp = tpx.mapPosList[i];
                    if (mp.x == x && mp.y == y)
                    {
                        tpx.CountPC(i);
                        return tpx;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 包含设置任务关卡处理方法
    /// </summary>
    /// <param name="tp"></param>
    public void SetArea(TransferPoint tp)
    {
        SetArea(tp.mapArea, tp.gameArea);
    }

    /// <summary>
    /// 包含设置任务关卡处理方法
    /// </summary>
    public void SetArea(MapAreaType mArea, GameAreaType gArea)
    {
        // The previous area is captured before it is overwritten, so the change event carries both
        // the old and the new area. The current fields are set before the calls below because
        // ShowAreaName receives currGameArea and CheckPlayerPermission reads it.
        var preGameArea = currGameArea;
        currMapArea = mArea;
        currGameArea = gArea;
        MapManager.Instance.ShowAreaName(currGameArea);
        ActionGameArea(mArea, gArea);
        CheckPlayerPermission();
        ResourceMgr<AudioClip, AudioManager>.Instance.BGMAudioPlay(gArea);

        EventManager.TriggerEvent("MOE_SET_AREA", gArea);
        EventManager.TriggerEvent("MOE_CHANGE_AREA", null, preGameArea, gArea);
    }

    /// <summary>
    /// Records in the current save data that the game area was visited under its map area. An area
    /// already listed is not added again, and a map area with no node gets a new one.
    /// </summary>
    private void ActionGameArea(MapAreaType mapArea, GameAreaType gameArea)
    {
        List<MapActNode> list = DataManager.I.currData.mapActAreas;
        MapActNode man = null;
        foreach (var node in list)
        {
            if (node.mapArea == mapArea)
            {
                man = node;
                if (!node.actionAreas.Contains(gameArea))
                {
                    node.actionAreas.Add(gameArea);
                }
                break;
            }
        }

        if (man == null)
        {
            man = new MapActNode();
            man.mapArea = mapArea;
            man.actionAreas = new List<GameAreaType>();
            man.actionAreas.Add(gameArea);
            list.Add(man);
        }
    }

    /// <summary>
    /// True only when ActionGameArea has recorded the game area under that map area.
    /// </summary>
    public bool CheckAreaAction(MapAreaType mapArea, GameAreaType gameArea)
    {
        List<MapActNode> list = DataManager.I.currData.mapActAreas;
        foreach (var node in list)
        {
            if (node.mapArea == mapArea)
            {
                return node.actionAreas.Contains(gameArea);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first check node that matches both the current map area and the event ID, or
    /// null.
    /// </summary>
    public PassCheckNode GetPCNodeByID(int eID)
    {
        foreach (var node in checkNodes)
        {
            if (node.mapArea == currMapArea && node.mEventID == eID)
            {
                return node;
            }
        }

        return null;
    }

    /// <summary>
    /// 根据事件ID获取特殊任务
    /// </summary>
    /// <param name="eID">事件ID</param>
    public List<int> GetTaskEventData(int eID)
    {
        // Returns the stored task ID list itself, taken from the first node with the event ID in
        // the current map area, or null.
        foreach (var ted in taskEventDatas)
        {
            if (ted.mapArea == currMapArea)
            {
                foreach (var nd in ted.tenDatas)
                {
                    if (nd.mEventID == eID)
                    {
                        return nd.taskIDs;
                    }
                }
            }
        }

        return null;
    }

    #endregion

}

/// <summary>
/// A group of transfer points that share one map area. The area is fixed when the group is
/// constructed.
/// </summary>
public class AreaTPData
{
    public List<TransferPoint> transferPoints;

    public AreaTPData(MapAreaType area)
    {
        mMapArea = area;
        transferPoints = new List<TransferPoint>();
    }

    public MapAreaType mMapArea
    {
        get;
        private set;
    }
}

/// <summary>
/// A transfer point whose data also names a destination map area. It keeps a typed link to its
/// partner alongside the base link.
/// </summary>
public class TransferPointX : TransferPoint
{
    public TransferPointX()
        : base()
    {

    }

    /// <summary>
    /// 用于显示目标Map
    /// </summary>
    public MapAreaType toArea
    {
        get;
        private set;
    }

    public TransferPointX correlationPointX
    {
        get;
        private set;
    }

    /// <summary>
    /// The point's own map area comes from inArea. Both link properties point at the same partner,
    /// so base methods such as CountPC work through correlationPoint.
    /// </summary>
    public void Init(MSData data, TransferPointX tp)
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        mapArea = data.inArea;
        toArea = data.toArea;
        gameArea = data.gameArea;
        mapPosList = new List<MapPoint>();
        mapPosList.AddRange(data.points);
        mEnterDir = data.mEnterDir;
        mLeaveDir = data.mLeaveDir;
        reachActive = data.reachActive;
        isQuickReturnPos = data.isQuickReturnPos;
        isClosed = data.isClosed;

        correlationPoint = tp;
        correlationPointX = tp;
    }
}

public class TransferPoint
{
    /// <summary>
    /// Set by the first Init, so any later Init call leaves the point unchanged.
    /// </summary>
    protected bool bInit;

    public TransferPoint()
    {
        
    }

    public MapAreaType mapArea
    {
        get;
        protected set;
    }

    public GameAreaType gameArea
    {
        get;
        protected set;
    }

    public List<MapPoint> mapPosList
    {
        get;
        protected set;
    }

    /// <summary>
    /// 离开后朝向，默认1
    /// </summary>
    public RoleDir mLeaveDir
    {
        get;
        protected set;
    }

    /// <summary>
    /// 进入时方向，默认1
    /// </summary>
    public RoleDir mEnterDir
    {
        get;
        protected set;
    }

    /// <summary>
    /// 角色或NPC走出的动作
    /// </summary>
    public PlayState rolePlayState
    {
        get;
        set;
    }

    /// <summary>
    /// 角色到达此传送点后，是否需要激活对应场景中的任务物体
    /// </summary>
    public bool reachActive
    {
        get;
        set;
    }

    /// <summary>
    /// 与此传送点关联的，另一个传送点
    /// </summary>
    public TransferPoint correlationPoint
    {
        get;
        protected set;
    }

    /// <summary>
    /// 需要快速传送返回点
    /// </summary>
    public bool isQuickReturnPos
    {
        get;
        protected set;
    }

    /// <summary>
    /// 此传送点进入对应场景后是否需要给角色添加光环
    /// </summary>
    public bool isUseLightMask
    {
        get;
        protected set;
    }

    /// <summary>
    /// 此传送点添加了关卡事件限制
    /// </summary>
    public bool isClosed
    {
        get;
        protected set;
    }

    /// <summary>
    /// Backing index into mapPosList for the entry cell. The setter clamps values at or above the
    /// list count to the last index, so 5 on a 3-point list becomes 2.
    /// </summary>
    private int _posCount;
    /// <summary>
    /// 当前位置
    /// </summary>
    public int posCount
    {
        get
        {
            return _posCount;
        }
        set
        {
            if (value >= mapPosList.Count)
            {
                _posCount = mapPosList.Count - 1;
            }
            else
            {
                _posCount = value;
            }
        }
    }

    public void Init(TPData data, TransferPoint tp)
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        mapArea = data.mapArea;
        gameArea = data.gameArea;
        mapPosList = new List<MapPoint>();
        mapPosList.AddRange(data.points);
        mEnterDir = data.mEnterDir;
        mLeaveDir = data.mLeaveDir;
        reachActive = data.reachActive;
        isQuickReturnPos = data.isQuickReturnPos;
        isClosed = data.isClosed;

        correlationPoint = tp;
    }

    /// <summary>
    /// Stores the matched index, then maps its relative position onto the partner's list. With 3
    /// points and index 1, unitCount is 1/4 and timeScale is 2/4 = 0.5, so a 4-point partner gets
    /// index (int)(0.5*4) = 2. Because the index is at most count-1, timeScale stays below 1 and
    /// the partner index stays below the partner's count.
    /// </summary>
    public void CountPC(int pc)
    {
        posCount = pc;

        float unitCount = 1.0f / (mapPosList.Count + 1);
        float timeScale = (posCount + 1) * unitCount;
        if (timeScale > 1)
        {
            timeScale = 1;
        }
        correlationPoint.posCount = (int)(timeScale * correlationPoint.mapPosList.Count);
    }

    /// <summary>
    /// Returns the cell at the stored index, which is index 0 until posCount is set.
    /// </summary>
    public MapPoint GetEnterPos()
    {
        return mapPosList[posCount];
    }

}

[System.Serializable]
public struct MapPoint
{
    /// <summary>
    /// Grid cell coordinates. Coordinate lookups compare them field by field.
    /// </summary>
    public int x;
    public int y;

    public MapPoint(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

[System.Serializable]
public class TPData
{
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public List<MapPoint> points;
    public RoleDir mLeaveDir;
    public RoleDir mEnterDir;
    public bool reachActive;
    public bool isQuickReturnPos;
    public bool isClosed;

    public TPData()
    {

    }
}

/// <summary>
/// Two ends of one link, which Start turns into mutually linked TransferPoint objects.
/// </summary>
[System.Serializable]
public class TPTwain
{
    public TPData tpd1;
    public TPData tpd2;

    public TPTwain()
    {

    }
}

/// <summary>
/// Looked up by map area together with event ID in GetPCNodeByID.
/// </summary>
[System.Serializable]
public class PassCheckNode
{
    public MapAreaType mapArea;
    public int mEventID;
    public PassNodeData data1;
    public PassNodeData data2;

    public PassCheckNode()
    {

    }
}

[System.Serializable]
public class PassNodeData
{
    public GameAreaType gameArea;
    public RoleDir handleDir;

    public PassNodeData()
    {

    }
}

[System.Serializable]
public class TaskEventData
{
    public MapAreaType mapArea;
    public List<TENodeData> tenDatas;

    public TaskEventData()
    {

    }
}

[System.Serializable]
public class TENodeData
{
    public int mEventID;
    /// <summary>
    /// 任务ID
    /// </summary>
    public List<int> taskIDs;

    public TENodeData()
    {

    }
}

[System.Serializable]
public class MSData
{
    public MapAreaType inArea;
    public MapAreaType toArea;
    public GameAreaType gameArea;
    public List<MapPoint> points;
    public RoleDir mLeaveDir;
    public RoleDir mEnterDir;
    public bool reachActive;
    public bool isQuickReturnPos;
    public bool isClosed;

    public MSData()
    {

    }
}

/// <summary>
/// Pair data for the TransferPointX links built in Start.
/// </summary>
[System.Serializable]
public class MSTwain
{
    public MSData msd1;
    public MSData msd2;

    public MSTwain()
    {

    }
}

/// <summary>
/// Save-data record of the game areas visited inside one map area.
/// </summary>
[System.Serializable]
public class MapActNode
{
    public MapAreaType mapArea;
    public List<GameAreaType> actionAreas;

    public MapActNode()
    {
        
    }

    /// <summary>
    /// Copies the area values into a new list, so edits to the clone's list leave the original
    /// unchanged.
    /// </summary>
    public MapActNode Clone()
    {
        MapActNode node = new MapActNode();
        node.mapArea = mapArea;
        node.actionAreas = new List<GameAreaType>();
        foreach (var item in actionAreas)
        {
            node.actionAreas.Add(item);
        }

        return node;
    }
}

/// <summary>
/// kID feeds the localization key in GetGameAreaName. gameAreasList is the membership set searched
/// by the node queries.
/// </summary>
[System.Serializable]
public class MapAreaNodeData
{
    public int kID;
    public List<GameAreaType> gameAreasList;
    public List<GameAreaType> quickEnterList;

    public MapAreaNodeData()
    {
        
    }
}

[System.Serializable]
public class FastTravelPoint
{
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public RoleDir roleDir;
    public int x;
    public int y;

    public FastTravelPoint()
    {
        
    }

    /// <summary>
    /// Copies all five fields into a new, independent object.
    /// </summary>
    public FastTravelPoint Clone()
    {
        FastTravelPoint ftp = new FastTravelPoint()
        {
            mapArea = mapArea,
            gameArea = gameArea,
            roleDir = roleDir,
            x = x,
            y = y
        };

        return ftp;
    }
}
