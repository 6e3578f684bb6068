/// <summary>
/// Main story or side mission.
/// </summary>
public enum MainType
{
    Unknown,
    Main,
    Side,
}
