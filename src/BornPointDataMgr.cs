/*
 * Serializable spawn points and a ScriptableObject that picks the nearest unlocked one. GetNearest
 * keeps only the points whose map and area TransferManager.CheckAreaAction accepts. Among those it
 * chooses the one whose area cost is closest to the cost of TransferManager.currGameArea. Costs
 * come from two parallel lists: the name at areas[i] pairs with the value at costs[i]. An area
 * whose enum name is absent from areas has no distance and cannot be chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 重生点数据
/// </summary>
[Serializable]
public class BornPoint
{
    public MapAreaType map;
    public GameAreaType area; 
    public int x;
    public int y;
}

/// <summary>
/// 重生点数据管理
/// 需要根据表格 策划案\Game_配置\BornPoint.xlsx 生成配置
/// </summary>
public class BornPointDataMgr: ScriptableObject
{
    /// <summary>
    /// Every spawn point in asset order. Order decides ties, because GetNearest keeps the earliest
    /// point with the smallest distance.
    /// </summary>
    [SerializeField]
 
    private List<BornPoint> database = new List<BornPoint>();

    /// <summary>
    /// 区域名称
    /// </summary>
    [SerializeField]
    private List<string> areas = new List<string>();

    /// <summary>
    /// 区域代价
    /// </summary>
    [SerializeField]
    private List<int> costs = new List<int>();

    /// <summary>
    /// 获取最近的重生点
    /// </summary>
    /// <returns></returns>
    public BornPoint GetNearest()
    {
        // 所有解锁重生点
        List<BornPoint> _list = new List<BornPoint>();
        // The first pass collects the unlocked points. If none are unlocked, the method returns
        // null rather than the fallback point.
        int num = database.Count;
        TransferManager mgr = TransferManager.Instance;
        for (int i = 0; i < num; i++)
        {
            BornPoint item = database[i];
            if (mgr.CheckAreaAction(item.map, item.area))
            {
                _list.Add(item);
            }
        }
        num = _list.Count;
        if (num==0)
        {
            return null;
        }
        // The search is seeded with the first unlocked point. If that point's distance is unknown,
        // the seed becomes null with a large sentinel distance, so any later point with a known
        // distance replaces it.
        BornPoint _nears = _list[0];
        int _distance = this.GetDistance(_nears.area, mgr.currGameArea);
        if (_distance < 0)
        {
            _distance = 999999;
            _nears = null;
        }
        for (int i=1;i< num; i++)
        {
            BornPoint item = _list[i];
            int result = this.GetDistance(item.area, mgr.currGameArea);
            // A negative result means the area is missing from the table, so it is skipped. The
            // strict comparison keeps the earlier point on ties: with the current cost 10, A at 7
            // and B at 13 both give 3, and A stays.
            if (result>=0 && result < _distance)
            {
                _nears = item;
                _distance = result;
            }
        }
        // Reached only when unlocked points exist but none has a known distance; a fixed test
        // point is returned instead.
        if (_nears==null)
        {
            _nears = new BornPoint();
            _nears.area = GameAreaType.TEST_T1;
            _nears.map = MapAreaType.TM_TEST;
            _nears.x = 134;
            _nears.y = 12;
        }
        return _nears;
    }

    //查询 GameAreaType 区域名称
    private int GetCost(GameAreaType area)
    {
        // Looks up the enum's ToString name in areas and reads the cost at the same index, so
        // costs must be at least as long as areas.
        int _index = areas.IndexOf(area.ToString());
        return _index < 0 ? -1 : costs[_index];
    }

    //对比两个区域距离
    private int GetDistance(GameAreaType area1, GameAreaType area2)
    {
        int cost1 = this.GetCost(area1);
        int cost2 = this.GetCost(area2);
        // The distance is the absolute cost difference, for example costs 5 and 12 give 7. It is
        // -1 if either area is missing.
        return cost1 == -1 || cost2 == -1 ? -1 : Mathf.Abs(cost1 - cost2);
    }
}
