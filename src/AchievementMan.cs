/*
 * Loads the achievement table once on Awake from a JSON text asset whose keys name the groups,
 * then keeps four groups, each a list of lists of Achievement. Read takes one group out of the
 * parsed dictionary and runs each entry's SetIDStr and SetAmountStr on its own idStr and
 * amountStr. GetAll returns the groups in the order pm, event, fight, mission.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The achievement table, by group (Resources/AchievementMan.json).
/// </summary>
public class AchievementMan : MonoSingleton<AchievementMan>
{
    public List<List<Achievement>> pmList = new List<List<Achievement>>();
    public List<List<Achievement>> eventList = new List<List<Achievement>>();
    public List<List<Achievement>> fightList = new List<List<Achievement>>();
    public List<List<Achievement>> missionList = new List<List<Achievement>>();

    void Awake()
    {
        TextAsset text = Resources.Load<TextAsset>("AchievementMan");
        Dictionary<string, List<List<Achievement>>> table =
            JsonConvert.DeserializeObject<Dictionary<string, List<List<Achievement>>>>(text.text);
        pmList = Read(table, "pmList");
        eventList = Read(table, "eventList");
        fightList = Read(table, "fightList");
        missionList = Read(table, "missionList");
    }

    static List<List<Achievement>> Read(Dictionary<string, List<List<Achievement>>> table, string key)
    {
        List<List<Achievement>> lists;
        // A key absent from the JSON yields an empty group rather than null, so every group can be
        // iterated.
        if (!table.TryGetValue(key, out lists))
        {
            return new List<List<Achievement>>();
        }
        foreach (List<Achievement> list in lists)
        {
            foreach (Achievement a in list)
            {
                a.SetIDStr(a.idStr);
                a.SetAmountStr(a.amountStr);
            }
        }
        return lists;
    }

    public List<List<List<Achievement>>> GetAll()
    {
        // The outer list is new on each call, but it holds the same group lists as the fields.
        return new List<List<List<Achievement>>> { pmList, eventList, fightList, missionList };
    }
}
