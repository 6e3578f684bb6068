/// <summary>
/// Holds one BornPointDataMgr asset, loaded from Resources by Init, and forwards GetNearest to it.
/// Init must run before GetNearest is called.
/// </summary>
public class BornPointMgr : MonoSingleton<BornPointMgr> {

    BornPointDataMgr dataMgr;

    public void Init()
    {
        if (dataMgr==null)
        {
            dataMgr = UnityEngine.Resources.Load<BornPointDataMgr>("BornPointDataMgr");
        }
    }

    public BornPoint GetNearest()
    {
        return dataMgr.GetNearest();
    }
}
