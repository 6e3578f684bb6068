/// <summary>
/// The screen wipes (each an index into AreaTransition.textures).
/// </summary>
public enum TranTexType
{
    Accsee,
    Fly,
    Fighting,
}
