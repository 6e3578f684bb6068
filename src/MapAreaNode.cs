using UnityEngine;

/// <summary>
/// Tags a UI node with the map and area it belongs to (UI tooling).
/// </summary>
public class MapAreaNode : MonoBehaviour
{
    public MapAreaType mapArea;
    public GameAreaType gameArea;
}
