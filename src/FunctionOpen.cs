using UnityEngine;

/// <summary>
/// Which of the game's functions are open.
/// </summary>
public class FunctionOpen : MonoSingleton<FunctionOpen>
{
    public static bool MemorysBtnBack;

    public void Init()
    {
        throw new System.NotImplementedException();
    }
}
