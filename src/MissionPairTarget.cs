using System;
using System.Collections.Generic;

/// <summary>
/// The target a mission state shows for a mission in the mission log.
/// </summary>
[Serializable]
public class MissionPairTarget
{
    public int missionId;
    public int targetId;

    public static void SetTargetInPanel(List<MissionPairTarget> targets)
    {
        foreach (MissionPairTarget pair in targets)
        {
            Mission m = MissionManager.Instance.GetMission(pair.missionId);
            if (m != null)
            {
                m.target = pair.targetId;
            }
        }
    }
}
