using UnityEngine;

/// <summary>
/// The game's side of Game Center sign-in (not rebuilt: a plain stand-in that is never signed in).
/// </summary>
public class GameCenterHandler : MonoSingleton<GameCenterHandler>
{
}
