using System;

/// <summary>
/// An NPC in the NPC table: its key, area, place, what it is for, and its extra dialog ids.
/// </summary>
[Serializable]
public class NPCCData
{
    public string nameKey;
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public int x;
    public int y;
    public RoleDir dir = RoleDir.down;
    public RoleFunType roleFunType;
    public int dialogId;
    public NPCExtendData extendData = new NPCExtendData();
}
