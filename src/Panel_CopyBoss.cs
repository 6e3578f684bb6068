/*
 * Records which boss entries are opened and lists the stars earned for a range of them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The copy-boss panel: the stars won against each boss.
/// </summary>
public class Panel_CopyBoss : UISingleton<Panel_CopyBoss>
{
    public UILabel starLab;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Stores index + 1 in the save's list, and only once, so index 0 is kept as 1.
    /// </summary>
    public void IsTheFirstPassToBattle(int index)
    {
        List<int> opened = DataManager.I.currData.kaiqiSuoyinList;
        if (!opened.Contains(index + 1))
        {
            opened.Add(index + 1);
        }
    }

    public void UpdatePanel(int from, int to)
    {
        GameData gd = DataManager.I.currData;
        List<string> lines = new List<string>();
        for (int i = from; i <= to; i++)
        {
            // from and to are 1-based and inclusive, and entries past the list show 0: with
            // starLevels {3, 2}, the range 1..3 gives "1: 3", "2: 2", "3: 0".
            int stars = i - 1 < gd.starLevels.Count ? gd.starLevels[i - 1] : 0;
            lines.Add(i + ": " + stars);
        }
        starLab.text = string.Join("\n", lines.ToArray());
    }
}
