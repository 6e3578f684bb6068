// Stand-in for 2D Toolkit's tile info: the value a tile id carries (the game's event ids).
using System;

namespace tk2dRuntime.TileMap
{
    [Serializable]
    public class TileInfo
    {
        public int id;
        public int intVal;
    }
}
