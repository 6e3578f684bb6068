// Stand-in for 2D Toolkit's tile map (with the game's modified GetTilePosition(x, y, layer)).
// A map holds only the tiles that its view lists (sparse): per layer, tiles [x, y, tileId];
// tileInfos give each tile id its event value (TileInfo.intVal). Tiles are one unit square,
// tile (0, 0) at the map object's position.
using System;
using System.Collections.Generic;
using tk2dRuntime.TileMap;
using UnityEngine;

[Serializable]
public class tk2dTileLayer
{
    public int layer;
    public List<int[]> tiles = new List<int[]>();
}

public class tk2dTileMap : MonoBehaviour
{
    public int width = 256;
    public int height = 256;
    public List<tk2dTileLayer> layers = new List<tk2dTileLayer>();
    public List<TileInfo> tileInfos = new List<TileInfo>();

    Dictionary<long, int> index;

    int TileId(int x, int y, int layer)
    {
        if (index == null)
        {
            index = new Dictionary<long, int>();
            foreach (tk2dTileLayer l in layers)
                foreach (int[] t in l.tiles) index[Key(t[0], t[1], l.layer)] = t[2];
        }
        return index.TryGetValue(Key(x, y, layer), out int id) ? id : -1;
    }

    static long Key(int x, int y, int layer) { return ((long)layer << 40) | ((long)(x & 0xFFFFF) << 20) | (long)(y & 0xFFFFF); }

    public Vector3 GetTilePosition(int x, int y) { return transform.position + new Vector3(x + 0.5f, y + 0.5f, 0f); }

    public Vector3 GetTilePosition(int x, int y, int layer) { return GetTilePosition(x, y) + new Vector3(0f, 0f, -layer * 0.01f); }

    public bool GetTileAtPosition(Vector3 position, out int x, out int y)
    {
        Vector3 local = position - transform.position;
        x = Mathf.FloorToInt(local.x);
        y = Mathf.FloorToInt(local.y);
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    public int GetTileIdAtPosition(Vector3 position, int layer)
    {
        return GetTileAtPosition(position, out int x, out int y) ? TileId(x, y, layer) : -1;
    }

    public TileInfo GetTileInfoForTileId(int tileId)
    {
        return tileInfos.Find(t => t.id == tileId);
    }
}
