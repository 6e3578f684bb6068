/// <summary>
/// The maps.
/// </summary>
public enum MapAreaType
{
    Undefined,
    TM_TEST,
    TM_Yanshi,
    TM_Water,
    TM_Wind,
    TM_Fire,
    TM_Gedou,
    TM_naimei,
    TM_TimeSpace,
}
