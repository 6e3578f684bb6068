/*
 * Data asset that groups GameAreaType values into eight lists by scene terrain. It has no logic,
 * so the code that reads these lists does any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗场景检查
/// </summary>
public class FightCheckDat : ScriptableObject
{
    //不能使用招式的场景类型
    public List<GameAreaType> fsFieldAreas;
    public List<GameAreaType> fsForestAreas;
    public List<GameAreaType> fsCavesAreas;
    public List<GameAreaType> fsWaterAreas;
    public List<GameAreaType> fsMountainTopAreas;
    public List<GameAreaType> fsSnowyAreas;
    public List<GameAreaType> fsIndoorAreas;
    public List<GameAreaType> fsFireAreas;
}
