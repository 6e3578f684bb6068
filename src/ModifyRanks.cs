/*
 * Serializable set of seven stat modifier values plus two flags. AddValue and SubValue combine
 * values field by field without clamping and without touching the flags. GetAbnAnims and GetIcons
 * turn the sign of each value into animation codes or icon names. ResetModifyRanks zeroes one stat
 * chosen by index. The stat order differs between these methods, so an index or list position
 * means different stats in each.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 属性修改值
/// </summary>
[System.Serializable]
public class ModifyRanks
{
    //攻击
    public int ATK;
    //防御
    public int DEF;
    //特攻
    public int SATK;
    //特防
    public int SDEF;
    //速度
    public int SPE;
    //暴击
    public int CRI;
    //闪避
    public int DEX;
    //可减值
    [HideInInspector]
    public bool canSubValue = true;
    //可加值
    [HideInInspector]
    public bool canAddValue = true;
    /// <summary>
    /// 克隆自身实例
    /// </summary>
    /// <returns></returns>
    public ModifyRanks Clone()
    {
        // Copies all seven values and both flags. Every field is a value type, so the copy is
        // fully independent.
        return new ModifyRanks()
        {
            ATK = ATK,
            DEF = DEF,
            SATK = SATK,
            SDEF = SDEF,
            SPE = SPE,
            CRI = CRI,
            DEX = DEX,
            canSubValue = canSubValue,
            canAddValue = canAddValue
        };
    }

    /// <summary>
    /// 进行累加
    /// </summary>
    /// <param name="other"></param>
    public void AddValue(ModifyRanks other)
    {
        // The flags are neither read nor changed. For example, ATK 2 plus an ATK of -1 gives 1.
        ATK += other.ATK;
        DEF += other.DEF;
        SATK += other.SATK;
        SDEF += other.SDEF;
        SPE += other.SPE;
        DEX += other.DEX;
        CRI += other.CRI;
    }

    /// <summary>
    /// 进行递减
    /// </summary>
    /// <param name="other"></param>
    public void SubValue(ModifyRanks other)
    {
        ATK -= other.ATK;
        DEF -= other.DEF;
        SATK -= other.SATK;
        SDEF -= other.SDEF;
        SPE -= other.SPE;
        DEX -= other.DEX;
        CRI -= other.CRI;
    }

    /// <summary>
    /// 获取属性状态动画集
    /// </summary>
    /// <returns></returns>
    public int[] GetAbnAnims()
    {
        // Each slot holds the sign of one stat in the order ATK, DEF, SATK, SDEF, SPE, DEX, CRI.
        // For example, ATK 3 and SPE -2 give [1,0,0,0,-1,0,0].
        int[] anims = new int[7];

        anims[0] = ATK == 0 ?  0 : (ATK > 0 ? 1 : -1);
        anims[1] = DEF == 0 ?  0 : (DEF > 0 ? 1 : -1);
        anims[2] = SATK == 0 ? 0 : (SATK > 0 ? 1 : -1);
        anims[3] = SDEF == 0 ? 0 : (SDEF > 0 ? 1 : -1);
        anims[4] = SPE == 0 ?  0 : (SPE > 0 ? 1 : -1);
        anims[5] = DEX == 0 ?  0 : (DEX > 0 ? 1 : -1);
        anims[6] = CRI == 0 ?  0 : (CRI > 0 ? 1 : -1);

        return anims;
    }
    
    public List<string> GetIcons()
    {
        // Adds one name per non-zero stat, in the order ATK, DEF, SPE, SATK, SDEF, DEX, CRI. A
        // zero stat adds nothing, so the list holds at most seven names.
        List<string> result = new List<string>();
        
        if (ATK > 0)
        {
            if (!string.IsNullOrEmpty("atk_up") && !result.Contains("atk_up"))
            {
                result.Add("atk_up");
            }
        }
        else if (ATK < 0)
        {
            if (!string.IsNullOrEmpty("atk_down") && !result.Contains("atk_down"))
            {
                result.Add("atk_down");
            }
        }
        
        if (DEF > 0)
        {
            if (!string.IsNullOrEmpty("def_up") && !result.Contains("def_up"))
            {
                result.Add("def_up");
            }
        }
        else if (DEF < 0)
        {
            if (!string.IsNullOrEmpty("def_down") && !result.Contains("def_down"))
            {
                result.Add("def_down");
            }
        }
        
        if (SPE > 0)
        {
            if (!string.IsNullOrEmpty("spe_up") && !result.Contains("spe_up"))
            {
                result.Add("spe_up");
            }
        }
        else if (SPE < 0)
        {
            if (!string.IsNullOrEmpty("spe_down") && !result.Contains("spe_down"))
            {
                result.Add("spe_down");
            }
        }
        
        if (SATK > 0)
        {
            if (!string.IsNullOrEmpty("specialAtk_up") && !result.Contains("specialAtk_up"))
            {
                result.Add("specialAtk_up");
            }
        }
        else if (SATK < 0)
        {
            if (!string.IsNullOrEmpty("specialAtk_down") && !result.Contains("specialAtk_down"))
            {
                result.Add("specialAtk_down");
            }
        }
        
        if (SDEF > 0)
        {
            if (!string.IsNullOrEmpty("specialDef_up") && !result.Contains("specialDef_up"))
            {
                result.Add("specialDef_up");
            }
        }
        else if (SDEF < 0)
        {
            if (!string.IsNullOrEmpty("specialDef_down") && !result.Contains("specialDef_down"))
            {
                result.Add("specialDef_down");
            }
        }
        
        if (DEX > 0)
        {
            if (!string.IsNullOrEmpty("dexterity_up") && !result.Contains("dexterity_up"))
            {
                result.Add("dexterity_up");
            }
        }
        else if (DEX < 0)
        {
            if (!string.IsNullOrEmpty("dexterity_down") && !result.Contains("dexterity_down"))
            {
                result.Add("dexterity_down");
            }
        }
        
        if (CRI > 0)
        {
            if (!string.IsNullOrEmpty("critical_up") && !result.Contains("critical_up"))
            {
                result.Add("critical_up");
            }
        }
        else if (CRI < 0)
        {
            if (!string.IsNullOrEmpty("critical_down") && !result.Contains("critical_down"))
            {
                result.Add("critical_down");
            }
        }
        
        return result;
    }

    /// <summary>
    /// 根据参数,重置对应属性值
    /// </summary>
    /// <param name="mr"></param>
    /// <param name="num"></param>
    public static void ResetModifyRanks(ModifyRanks mr,int num)
    {
        // Here index 5 clears CRI and index 6 clears DEX, which is the reverse of GetAbnAnims. Any
        // value outside 0 to 6 changes nothing.
        switch (num)
        {
            case 0:
                mr.ATK = 0;
                break;
            case 1:
                mr.DEF = 0;
                break;
            case 2:
                mr.SATK = 0;
                break;
            case 3:
                mr.SDEF = 0;
                break;
            case 4:
                mr.SPE = 0;
                break;
            case 5:
                mr.CRI = 0;
                break;
            case 6:
                mr.DEX = 0;
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Serializable pair mapping a rank to odds.
/// </summary>
[System.Serializable]
public class RankPairOdds
{
    public int rank;
    public float odds;
}

/// <summary>
/// Serializable pair mapping a rank to a scale.
/// </summary>
[System.Serializable]
public class RankPairScale
{
    public int rank;
    public float scale;
}
