/// <summary>
/// The kinds of map object (each name is its prefab's name).
/// </summary>
public enum MutObjType
{
    Treasure,
    Task,
    Smash,
    CutIt,
    KeyDoor,
    KeyDoorR,
    KeyDoorY,
    EventNode,
    Push,
}
