using System;

/// <summary>
/// The save's record of a mission.
/// </summary>
[Serializable]
public class MissionData
{
    public int hashId;
    public int state;
    public int step;
    public int targetIdInPanel;
}
