/// <summary>
/// The battle backdrop.
/// </summary>
public enum FightSceneType
{
    Unknown,
    Default,
    Field,
    Forest,
    Caves,
    Water,
    MountainTop,
    Snow,
    Indoor,
    Fire,
    FishFight,
}
