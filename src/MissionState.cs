/// <summary>
/// Mission states as the scripts pass them to Mission.SetState.
/// </summary>
public static class MissionState
{
    public const int Finish = (int)Mission.State.Finished;
}
