/*
 * Holds the SyncObject behind a displayed object, set once through Init, and reports isOwn from
 * it. Without one isOwn is false.
 */
using UnityEngine;

public class ShowObject : MonoBehaviour
{
    public SyncObject syncObject { get; protected set; }
    public bool isOwn { get { return null != syncObject && syncObject.isOwn; } }

    bool bInit = false;
    /// <summary>
    /// Only the first call takes effect; later calls are ignored, even with a different object.
    /// </summary>
    public void Init(SyncObject syncObject)
    {
        if(!bInit)
        {
            bInit = true;
            this.syncObject = syncObject;
        }
    }
}
