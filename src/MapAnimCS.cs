/*
 * Map animation that registers itself with MapManager under its tile in Start and unregisters from
 * the same tile when destroyed. The null check covers destruction before Start has run.
 */
using UnityEngine;

public class MapAnimCS : MapAnim
{
    int tX;
    int tY;

    MapManager mapMar;
    // Use this for initialization
    void Start()
    {
        mapMar = MapManager.Instance;
        mapMar.currMap.showMap.GetTileAtPosition(this.transform.position, out tX, out tY);
        mapMar.AddAnimMap(this, tX, tY);
    }

    void OnDestroy()
    {
        if (this.mapMar != null)
        {
            this.mapMar.RemoveAnimMap(tX, tY);
        }
    }
}
