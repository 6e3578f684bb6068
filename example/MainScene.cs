// The engine's part of the game's main scene (the Unity scene itself is not on this machine):
// the objects the scene holds, with their scripts. The scripts do the rest when they wake.
using UnityEngine;

public static class MainScene
{
    /// <summary>
    /// The whole scene: the camera, the map's objects, the InstanceHolder under MapManager, whose Awake
    /// creates every manager, the UI root with its panels (which take the managers when they wake),
    /// then the player, whose Start loads the saved map, area, NPCs and map objects and stands at the
    /// save's place.
    /// </summary>
    public static void Build()
    {
        BuildCamera();
        BuildWorld();
        BuildManagers();
        BuildUIRoot();
        BuildPlayer();
    }

    public static GameObject BuildCamera()
    {
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.AddComponent<LightMaskCtrl>();
        cam.AddComponent<MapCameraControl>();
        return cam;
    }

    /// <summary>
    /// The UI root and the panels the scene holds (GameUIControl with its loading screen).
    /// </summary>
    public static GameObject BuildUIRoot()
    {
        GameObject root = new GameObject("UI Root");
        AddView(root, "GameUIControl");
        AddView(root, "UIConfirmationBox");
        AddView(root, "UIDialogMenu");
        Add<Panel_Money>(root);
        Add<Panel_Information>(root);
        Add<Panel_Control>(root);
        AddView(root, "UITimeSpaceLayer");
        AddView(root, "Panel_Main");
        return root;
    }

    /// <summary>
    /// The map's scene objects (without the managers): MapManager with its prefabs (Resources/MapManager),
    /// the transfer manager, the screen wipe (its quad and its textures), doors, FightManager with
    /// its pokemons' places (Resources/FightManager), and OutLog (the log in OutLog.txt under the save folder).
    /// </summary>
    public static MapManager BuildWorld()
    {
        GameObject mapGo = Object.Instantiate(Resources.Load<GameObject>("MapManager"));
        mapGo.name = "MapManager";
        new GameObject("TransferManager").AddComponent<TransferManager>();
        AreaTransition tran = new GameObject("AreaTransition").AddComponent<AreaTransition>();
        tran.panel.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Custom/AreaTransition"));
        tran.textures = new Texture2D[3];
        foreach (TranTexType t in System.Enum.GetValues(typeof(TranTexType)))
        {
            tran.textures[(int)t] = Resources.Load<Texture2D>("Transition/" + t);
        }
        new GameObject("DoorManager").AddComponent<DoorManager>();
        Object.Instantiate(Resources.Load<GameObject>("FightManager")).name = "FightManager";
        new GameObject("System_StartSetting").AddComponent<System_StartSetting>();
        new GameObject("OutLog").AddComponent<OutLog>();
        return mapGo.GetComponent<MapManager>();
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

    /// <summary>
    /// The player (its Start puts it where the save says).
    /// </summary>
    public static PlayerControl BuildPlayer()
    {
        return new GameObject("Player").AddComponent<PlayerControl>();
    }

    /// <summary>
    /// A panel of the scene, built from its view Resources/UI/&lt;name&gt;.
    /// </summary>
    private static void AddView(GameObject root, string name)
    {
        NGUITools.AddChild(root, Resources.Load<GameObject>("UI/" + name)).name = name;
    }

    private static T Add<T>(GameObject root) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(root.transform, false);
        return go.AddComponent<T>();
    }
}
