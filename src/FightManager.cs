/*
 * Moves the game into and out of battle behind a full-screen transition. Start loads sprite height
 * offsets and the per-category area lists used to choose a scene type. EnterFighting covers the
 * screen, clears map roles and the UI pool, loads the fighting panel and then the scene, sets slot
 * positions, and uncovers the screen. ExitFighting reverses these steps and then records copy-boss
 * results. isInFighting keeps a second request in either direction from doing anything except run
 * its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class PositioningNode
{
    public float startPos;  //坐标起始位置 //0~1
    public float offest;    //偏移量 //0~0.5
}

[System.Serializable]
public class ElvesHightData
{
    public int mId;
    public int heightF;     //精灵高度偏移值 /100
}

public class FightManager : MonoBehaviour
{

    public static FightManager Instance { get; set; }

    AreaTransition areaTran;

    /// <summary>
    /// Index n-1 holds the layout for n of our fighters; larger counts are clamped to the last
    /// node.
    /// </summary>
    public List<PositioningNode> ourPosCtrlNodes;

    public List<PositioningNode> enemyPosCtrlNodes;

    private List<GameAreaType> fsFieldAreas;        //野外地区
    private List<GameAreaType> fsForestAreas;       //森林地区
    private List<GameAreaType> fsCavesAreas;        //洞穴地区
    private List<GameAreaType> fsWaterAreas;        //海上地区
    private List<GameAreaType> fsMountainTopAreas;  //山顶地区
    private List<GameAreaType> fsSnowyAreas;        //雪地地区
    private List<GameAreaType> fsIndoorAreas;       //室内地区
    private List<GameAreaType> fsFireAreas;         //火山地区

    public List<Texture> maskTexList;

    private List<ElvesHightData> elvesHightDatas;
    /// <summary>
    /// Returns 0 for ids that are not listed. elvesHightDatas is filled in Start, so this needs
    /// Start to have run first.
    /// </summary>
    public int GetFightElvesHeight(int id)
    {
        foreach (var eh in elvesHightDatas)
        {
            if (eh.mId == id)
                return eh.heightF;
        }
        return 0;
    }

    /// <summary>
    /// The lists are checked in this fixed order, so an area listed in several categories gets the
    /// first one; an area in none falls back to Field.
    /// </summary>
    public FightSceneType GetFightSceneType(GameAreaType type)
    {
        if (fsFieldAreas.Contains(type)) return FightSceneType.Field;
        if (fsForestAreas.Contains(type)) return FightSceneType.Forest;
        if (fsCavesAreas.Contains(type)) return FightSceneType.Caves;
        if (fsWaterAreas.Contains(type)) return FightSceneType.Water;
        if (fsMountainTopAreas.Contains(type)) return FightSceneType.MountainTop;
        if (fsSnowyAreas.Contains(type)) return FightSceneType.Snow;
        if (fsIndoorAreas.Contains(type)) return FightSceneType.Indoor;
        if (fsFireAreas.Contains(type)) return FightSceneType.Fire;
        return FightSceneType.Field;
    }

    /// <summary>
    /// Set at the start of EnterFighting and cleared only at the end of ExitFighting's closing
    /// transition.
    /// </summary>
    public bool isInFighting { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        ProjFileManager.Instance.fixedDataMar.GetElvesHeightData(ref elvesHightDatas);
        FightCheckDat fightck = Resources.Load<FightCheckDat>("FightCheckDat");
        fsFieldAreas = fightck.fsFieldAreas;
        fsForestAreas = fightck.fsForestAreas;
        fsCavesAreas = fightck.fsCavesAreas;
        fsWaterAreas = fightck.fsWaterAreas;
        fsMountainTopAreas = fightck.fsMountainTopAreas;
        fsSnowyAreas = fightck.fsSnowyAreas;
        fsIndoorAreas = fightck.fsIndoorAreas;
        fsFireAreas = fightck.fsFireAreas;
        areaTran = AreaTransition.Instance;
    }

    public void EnterFighting(FightSceneType fsType, int ourCount, int enemyCount, System.Action fl)
    {
        // A repeated entry request only runs the callback; nothing is loaded again.
        if (isInFighting)
        {
            if (fl != null) fl();
            return;
        }
        isInFighting = true;
        GameUIControl.Instance.NotAllowControl();
        areaTran.ShowPanel(true);
        // Teardown and loading run in the callback of the first transition, and the second Play
        // with false starts only after the fight scene has loaded.
        areaTran.Play(TranTexType.Fighting, true, () =>
        {
            RoleManager.Instance.ClearRolePres();
            GameUIControl.Instance.ClearPanelPool();
            // Forces a collection right after the role and panel pools are cleared, before the
            // fight scene loads.
            System.GC.Collect();
            if (MapCameraControl.Instance != null)
                MapCameraControl.Instance.ShowMap(false);
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_Fighting, (go) =>
            {
                // Unknown means the scene type is taken from the current game area at this point.
                if (fsType == FightSceneType.Unknown) fsType = GetFightSceneType(TransferManager.Instance.currGameArea);
                LoadResourceManager.Instance.LoadFightScene(fsType, () =>
                {
                    // Slot positions have to exist before fighters are added, because
                    // AddElvesControl reads them.
                    FightScenes.Instance.SetPosDatas(ourCount, enemyCount);
                    areaTran.Play(TranTexType.Fighting, false, () =>
                    {
                        areaTran.ShowPanel(false);
                        if (fl != null) fl();
                    });
                });
            });
        });
    }

    public void ExitFighting(System.Action fl)
    {
        // The battle music stops even when no fight is active.
        ResourceMgr<AudioClip, AudioManager>.Instance.BattleBGMStop();
        if (!isInFighting)
        {
            if (fl != null) fl();
            return;
        }
        areaTran.ShowPanel(true);
        areaTran.Play(TranTexType.Fighting, true, () =>
        {
            // The fight scene object and panel are destroyed while the screen is covered.
            Destroy(FightScenes.Instance.gameObject);
            GameUIControl.Instance.DeletePanel(Panel_Fighting.Instance.gameObject);
            System.GC.Collect();
            if (MapCameraControl.Instance != null)
                MapCameraControl.Instance.ShowMap(true);
            areaTran.Play(TranTexType.Fighting, false, () =>
            {
                areaTran.ShowPanel(false);
                // Cleared only after the closing transition ends, so a new EnterFighting can't
                // start during the exit animation.
                isInFighting = false;
                Resources.UnloadUnusedAssets();
                GameUIControl.Instance.AllowControl();
                // Stage CopyBossIndex-1 is recorded, so index 3 stores stars for stage 2. SelfWin
                // is reset first so the result is applied once.
                if (MonoSingleton<BattleMgr>.Instance.mode == BattleMode.CopyBoss)
                {
                    UISingleton<Panel_Money>.Instance.Show(true, 0f);
                    if (!MonoSingleton<BattleMgr>.Instance.isEscape && DataManager.I.currData.SelfWin)
                    {
                        DataManager.I.currData.SelfWin = false;
                        DataManager.I.currData.SetStarLevel(DataManager.I.currData.CopyBossIndex - 1, BattlePkm.GetPkmSize(true, true, true));
                        Panel_CopyBoss.Instance.IsTheFirstPassToBattle(DataManager.I.currData.CopyBossIndex - 1);
                    }
                    Panel_CopyBoss.Instance.UpdatePanel(DataManager.I.currData.CopyBossIndex, DataManager.I.currData.CopyBossIndex);
                }
                // AutoHPPPTool.Process runs after every battle whose mode is not Story.
                if (MonoSingleton<BattleMgr>.Instance.mode != BattleMode.Story)
                {
                    MonoSingleton<AutoHPPPTool>.Instance.Process();
                }
                // The callback runs last, after all state changes and bookkeeping.
                if (fl != null) fl();
            });
        });
    }
}
