using UnityEngine;

/// <summary>
/// The game's side of in-app billing (through the OpenIAB plugin's stand-in, which answers unpaid).
/// </summary>
public class OpenIABHandler : MonoSingleton<OpenIABHandler>
{
}
