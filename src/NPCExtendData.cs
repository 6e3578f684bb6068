using System;

/// <summary>
/// An NPC's extra dialog ids.
/// </summary>
[Serializable]
public class NPCExtendData
{
    public int _beforeBattle;
}
