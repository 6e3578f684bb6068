using System;
using System.Collections.Generic;

/// <summary>
/// The mark a mission state puts over an NPC's head.
/// </summary>
[Serializable]
public class NPCPairTaskSign
{
    public string npcKey;
    public TaskSignType sign;

    public static void SetSigns(List<NPCPairTaskSign> signs)
    {
        foreach (NPCPairTaskSign pair in signs)
        {
            MissionManager.Instance.SetSign(pair.npcKey, pair.sign);
        }
    }
}
