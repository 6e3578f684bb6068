// The engine's part of the game's main scene (the Unity scene itself is not on this machine):
// the objects the scene holds, with their scripts. The scripts do the rest when they wake.
using UnityEngine;

public static class MainScene
{
    /// <summary>
    /// The whole scene: the camera, the UI root with its panels, the map's objects, then the
    /// InstanceHolder under MapManager, whose Awake creates every manager.
    /// </summary>
    public static void Build()
    {
        BuildCamera();
        BuildUIRoot();
        BuildWorld();
        BuildManagers();
    }

    public static GameObject BuildCamera()
    {
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.AddComponent<LightMaskCtrl>();
        return cam;
    }

    /// <summary>
    /// The UI root and the panels the scene holds.
    /// </summary>
    public static GameObject BuildUIRoot()
    {
        GameObject root = new GameObject("UI Root");
        Add<UIConfirmationBox>(root);
        Add<Panel_Money>(root);
        Add<Panel_Information>(root);
        Add<Panel_Control>(root);
        Add<Panel_Main>(root);
        return root;
    }

    /// <summary>
    /// The map's scene objects (without the managers).
    /// </summary>
    public static MapManager BuildWorld()
    {
        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        new GameObject("TransferManager").AddComponent<TransferManager>();
        new GameObject("AreaTransition").AddComponent<AreaTransition>();
        new GameObject("DoorManager").AddComponent<DoorManager>();
        new GameObject("FightManager").AddComponent<FightManager>();
        new GameObject("System_StartSetting").AddComponent<System_StartSetting>();
        return map;
    }

    /// <summary>
    /// The InstanceHolder under MapManager: its Awake creates every manager of the game.
    /// </summary>
    public static InstanceHolder BuildManagers()
    {
        GameObject holder = new GameObject("InstanceHolder");
        holder.transform.SetParent(MapManager.Instance.transform, false);
        return holder.AddComponent<InstanceHolder>();
    }

    private static T Add<T>(GameObject root) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(root.transform, false);
        return go.AddComponent<T>();
    }
}
