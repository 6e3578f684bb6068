using UnityEngine;

/// <summary>
/// Which of the game's functions are open.
/// </summary>
public class FunctionOpen : MonoSingleton<FunctionOpen>
{
    /// <summary>
    /// The skill settings were opened from the memories screen: their back button only closes them.
    /// </summary>
    public static bool MemorysBtnBack;

    public void Init()
    {
        MemorysBtnBack = false;
    }
}
