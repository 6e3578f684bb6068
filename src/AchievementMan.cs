using System.Collections.Generic;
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
}
