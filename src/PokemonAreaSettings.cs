/// <summary>
/// Keeps the server time the update notice fetched.
/// </summary>
public class PokemonAreaSettings
{
    public static long serverTime;

    public void GetStampTime(string body)
    {
        throw new System.NotImplementedException();
    }
}
