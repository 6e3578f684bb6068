/*
 * Scripted story missions, each a Mission subclass that plays one cutscene as a chain of
 * callbacks. HandleParam first locks player input, then gets its actors, either from
 * FindNPCInCurrArea by NPC id or from the NPC carried in a BattleMissionParam. Each ProcedureNN
 * step starts one timed action (an exclamation mark, a dialog, a move or a story battle) and
 * passes the next step as that action's completion callback. Dialogs read pickUpDialogIds by index
 * in story order. The last step rewrites NPCLoadData records for the next stage, sets
 * MissionState.Finish and gives control back.
 */
using UnityEngine;

// ⁅剧情修复⁆世界E[60] 赫拉基
public class Mission_5_M_2_1 : Mission
{
    private NPCBase darkelu;
    private PlayerControl player;
    private GameData gameData;
    /// <summary>
    /// Holds the player's run flag from before the scripted walk so Procedure07 can turn running
    /// back on only if it had been on.
    /// </summary>
    private bool isRun;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_2_1");

        player = PlayerControl.Instance;
        // Input stays locked for the whole chain and is only unlocked in the final step, so the
        // player cannot walk away in the middle of a move or dialog.
        GameUIControl.Instance.NotAllowControl();

        // The lambda stores the NPC found under id k10007 in darkelu, and Procedure01 is passed as
        // the next step; later steps use darkelu without a null check.
        FindNPCInCurrArea<NPCBase>((npc) => { darkelu = npc; }, "k10007", Procedure01);
    }

    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(player, Procedure02);
    }

    void Procedure02()
    {
        // Running is switched off before the scripted walk and the old value is kept in isRun for
        // the final step.
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }

        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
        player.StartMove(node, Procedure03);
    }

    void Procedure03()
    {
        darkelu.TowardToRole(player);
        // The NPC turns toward the player first so it faces them while dialog 0 plays.
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04()
    {
        // Only the win callback continues the chain; the lose callback just logs, so after a loss
        // the mission is not finished and input is not unlocked here.
        base.StartStroyBattle(Procedure05, () =>
        {
            Debug.Log("lose");
        }, true);
    }

    void Procedure05()
    {
        Debug.Log("win");
        Procedure06();
    }

    void Procedure06()
    {
        // Path is left 1, down 2, right 1, down 1: a net 3 tiles down in the same column, stepping
        // aside for the first 2 tiles.
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        darkelu.StartMove(node, Procedure07);
    }

    void Procedure07()
    {
        darkelu.gameObject.SetActive(false);

        // Running is restored only if it was on when Procedure02 started.
        if (isRun)
        {
            player.bRun = true;
        }

        // The NPC's load record is set not to load and is pointed at the next main mission, so the
        // scene does not replay when the area reloads.
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        npc.areaType = GameAreaType.TEST_DX1_L1;
        npc.loadState = LoadState.DoNotLoad;
        npc.missionId = base.GetNextMainMissionId();
        base.SetState(MissionState.Finish);

        // Control comes back only after the state has been set to Finish.
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆达塞托马可拉小镇
public class Mission_5_M_3_1 : Mission
{
    private NPCBase assistant;
    private NPCBase cline;
    private PlayerControl player;
    private GameData gameData;
    private bool isRun;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_3_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        // This lookup passes no next step; only the k10008 lookup below passes Procedure01, so the
        // chain starts from that second search.
        FindNPCInCurrArea<NPCBase>((npc) => { assistant = npc; }, "k10003");
        FindNPCInCurrArea<NPCBase>((npc) => { cline = npc; }, "k10008", Procedure01);
    }

    void Procedure01()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }

        // Target tile column for the player's walk. After going up 8, the player moves sideways by
        // the gap to this column.
        int tx = 0xA6;
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 8, 0.1f));
        // Worked example: with player.tX 170 against the target 166, off is 4, so the player goes
        // left 4 and then a zero-length up step makes them face up. If off is 0, no sideways or
        // facing steps are added.
        int off = player.tX - tx;
        if (off > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, off, 0.1f));
            // A step of length 0 only turns the role to face that way.
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        }
        else if (off < 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, Mathf.Abs(off), 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        }

        player.StartMove(node, Procedure02);
    }

    void Procedure02()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    void Procedure03()
    {
        // The assistant's move passes no callback. Both NPCs walk up 5 at the same time, and only
        // cline's arrival starts Procedure05.
        assistant.gameObject.SetActive(true);
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        assistant.StartMove(node);


        cline.gameObject.SetActive(true);
        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 5, 0.1f));
        cline.StartMove(node, Procedure05);
    }

    void Procedure04()
    {

    }

    void Procedure05()
    {
        // Before each dialog the speakers turn to face each other, so the scene shows who is
        // talking.
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure06);
    }

    void Procedure06()
    {
        player.TowardToRole(cline);
        cline.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure07);
    }

    void Procedure07()
    {
        // The exclamation plays over cline, not the player, between dialogs 2 and 3.
        MapManager.Instance.GetExcalmatoryMark().Play(cline, Procedure08);
    }

    void Procedure08()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure09);
    }
    void Procedure09()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[4], Procedure10);
    }
    void Procedure10()
    {
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);
        // The step after Procedure10 is Procedure12; the dialog indexes still run 5 then 6 in
        // order.
        UIDialogMenu.Instance.Open(pickUpDialogIds[5], Procedure12);

    }
    void Procedure12()
    {
        player.TowardToRole(cline);
        cline.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[6], Procedure13);
    }
    void Procedure13()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        // Cline walks down 6 and is hidden in Procedure14. The assistant then leaves the same way
        // in Procedure15 and Procedure16.
        cline.StartMove(node, Procedure14);
    }
    void Procedure14()
    {
        cline.gameObject.SetActive(false);
        player.TowardToRole(assistant);
        assistant.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[7], Procedure15);
    }
    void Procedure15()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 6, 0.1f));
        assistant.StartMove(node, Procedure16);
    }
    void Procedure16()
    {
        assistant.gameObject.SetActive(false);
        if (isRun)
        {
            player.bRun = true;
        }
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        npc.areaType = GameAreaType.TEST_DX1_L1;
        // usePositionSettings is cleared for k10003 before it is set not to load.
        npc.usePositionSettings = false;
        npc.loadState = LoadState.DoNotLoad;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10008");
        npc.areaType = GameAreaType.TEST_DX1_L1;
        npc.loadState = LoadState.DoNotLoad;

        // k10004 is set to load and be active in Gang_T2 and carries the next main mission;
        // Mission_5_M_4_1 looks up this same id.
        npc = DataManager.I.currData.GetTaskNPCLoadData("k10004");
        npc.areaType = GameAreaType.Gang_T2;
        npc.loadState = LoadState.LoadAndActive;
        npc.missionId = GetNextMainMissionId();
        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆ 伊罗马可拉镇-到达
public class Mission_5_M_4_1 : Mission
{
    private NPCBase rival;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_4_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea<NPCBase>((npc) => { rival = npc; }, "k10004", Procedure00);
    }

    void Procedure00()
    {
        // If no k10004 NPC was found, input is unlocked and the chain ends here without setting
        // the state to Finish.
        if (rival != null)
        {
            MapManager.Instance.GetExcalmatoryMark().Play(rival, Procedure01);
        }
        else
        {
            GameUIControl.Instance.AllowControl();
        }
    }

    void Procedure01()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // The rival first closes the X gap. For example, with rival.tX 10 and player.tX 7, off is
        // 3 and the rival goes left 3. The arithmetic expects that moving left lowers tX.
        int off = rival.tX - player.tX;
        if (off > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, off, 0.1f));
        }
        else if (off < 0)
        {
            off = Mathf.Abs(off);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, off, 0.1f));
        }
        // The -1 stops the rival one tile short of the player. For example, with rival.tY 12 and
        // player.tY 8, offy is 3, so it moves down 3 and ends next to the player.
        int offy = rival.tY - player.tY - 1;
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, offy, 0.1f));
        rival.StartMove(node, Procedure02);
    }

    void Procedure02()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03);
    }

    void Procedure03()
    {
        // Both outcomes reach Procedure04, so the story continues whether the battle is won or
        // lost.
        base.StartStroyBattle(Procedure04, () =>
        {
            Debug.Log("lose");
            GameUIControl.Instance.NotAllowControl();
            // On a loss, all HP and PP are reset before the chain carries on. Input is locked
            // again first, so the player cannot act after the battle screen closes.
            DataManager.I.currData.ResetAllHpAndPP();
            Procedure04();
        }, false);
    }

    void Procedure04()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure05);
    }

    void Procedure05()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 4, 0.1f));
        rival.StartMove(node, Procedure06);
    }

    void Procedure06()
    {
        rival.gameObject.SetActive(false);
        gameData = DataManager.I.currData;
        NPCLoadData npc = gameData.GetTaskNPCLoadData("k10004");
        // k10004 is set not to load in Gang_T2, undoing what Mission_5_M_3_1 set up.
        npc.areaType = GameAreaType.Gang_T2;
        npc.loadState = LoadState.DoNotLoad;

        // k10023 gets the next main mission; Mission_5_M_5_1 searches for this id.
        npc = gameData.GetTaskNPCLoadData("k10023");
        npc.areaType = GameAreaType.Gang_T2_H5_L1;
        npc.loadState = LoadState.LoadAndActive;
        npc.missionId = GetNextMainMissionId();

        npc = gameData.GetTaskNPCLoadData("k10060");
        npc.areaType = GameAreaType.Gang_T2_H5_L1;
        npc.loadState = LoadState.LoadAndActive;
        // This record takes a fixed mission id rather than the next main mission. It also sends
        // its mission param when a battle starts.
        npc.missionId = 30500;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆ 伊罗马可拉小镇-奖励
public class Mission_5_M_5_1 : Mission
{
    private NPCBase borg;
    private PlayerControl player;
    private GameData gameData;
    private bool isRun;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_5_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea<NPCBase>((npc) => { borg = npc; }, "k10023", Procedure01);
    }

    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(borg, Procedure02);
    }

    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
        // The zero-length down step leaves borg facing the player after the move right.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        borg.StartMove(node, Procedure03);
    }

    void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03N);
    }

    void Procedure03N()
    {
        // A second exclamation sits between dialogs 0 and 1.
        MapManager.Instance.GetExcalmatoryMark().Play(borg, Procedure03N2);
    }

    void Procedure03N2()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure04);
    }

    void Procedure04()
    {
        isRun = player.bRun;
        if (isRun)
        {
            player.bRun = false;
        }
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 6, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        // Borg's walk passes no callback; only the player's walk up 7 starts Procedure04N. Borg's
        // path (up 6, left 1) ends one tile beside the player's column.
        borg.StartMove(node);

        node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 7, 0.1f));
        player.StartMove(node, Procedure04N);
    }

    void Procedure04N()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[2], Procedure05);
    }

    void Procedure05()
    {
        borg.TowardToRole(player);
        player.TowardToRole(borg);

        UIDialogMenu.Instance.Open(pickUpDialogIds[3], Procedure06);
    }

    void Procedure06()
    {
        gameData = DataManager.I.currData;
        // Running is restored here, at the end of the chain. Procedure04 cleared it.
        if (isRun)
        {
            player.bRun = true;
        }
        NPCLoadData npc = gameData.GetTaskNPCLoadData("k10028");
        npc.areaType = GameAreaType.Gang_T3_DX_L2;
        npc.loadState = LoadState.LoadAndActive;
        // k10028 is made to send its mission param on battle, which is how Mission_5_M_6_1
        // receives its NPC.
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;
        npc.missionId = GetNextMainMissionId();

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆伊罗马可拉镇-战斗与移开
public class Mission_5_M_6_1 : Mission
{
    /// <summary>
    /// Set from the BattleMissionParam, not by searching the area.
    /// </summary>
    private NPCBase guangzhu5;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_6_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();
        // mp must be a BattleMissionParam; any other type throws InvalidCastException at this
        // cast.
        guangzhu5 = ((BattleMissionParam)mp).npc;

        Procedure01();
    }

    void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(guangzhu5, Procedure03);
    }

    void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure04);
    }

    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // If the NPC is right of the player, it goes down 1, left 2, up 1, then left 4: a net 6
        // left that steps around the player. Otherwise it walks 7 straight left.
        int off = guangzhu5.tX - player.tX;
        if (off > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 4, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 7, 0.1f));
        }
        guangzhu5.StartMove(node, Procedure05);
    }

    void Procedure05()
    {
        guangzhu5.gameObject.SetActive(false);
        // The k10028 record is first set not to load in Gang_T3_DX_L2. It is then fetched again
        // and set to load in Gang_T2_H1_L1, as a battle NPC with the next main mission.
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k10028");
        npc.areaType = GameAreaType.Gang_T3_DX_L2;
        npc.loadState = LoadState.DoNotLoad;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10028");
        npc.areaType = GameAreaType.Gang_T2_H1_L1;
        npc.loadState = LoadState.LoadAndActive;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;
        npc.missionId = GetNextMainMissionId();

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆伊罗马可拉镇-战斗后
public class Mission_5_M_7_1 : Mission
{
    /// <summary>
    /// The battle NPC delivered through the mission param. Only its loadData is used after the
    /// fight.
    /// </summary>
    private NPCBase guangzhu5;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_5_M_7_1");

        GameUIControl.Instance.NotAllowControl();
        // Requires mp to be a BattleMissionParam, as in Mission_5_M_6_1.
        guangzhu5 = ((BattleMissionParam)mp).npc;

        Procedure01();
    }

    void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02()
    {
        // A loss only logs, so Procedure04's one-time battle change and the Finish state are
        // reached only after a win.
        base.StartStroyBattle(Procedure03, () =>
        {
            Debug.Log("lose");
        }, true);
    }

    void Procedure03()
    {
        Debug.Log("win");
        Procedure04();
    }

    void Procedure04()
    {
        // 注意：为了避免重复战斗，修改loadData一次性战斗
        NPCLoadData loadData = guangzhu5.loadData;
        // The record is reached through the NPC's own loadData rather than by id lookup.
        loadData.battleState = NPCBattleState.DoNotBattle;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
        // The trigger object is dropped after control is restored, as the last action of the
        // mission.
        MapManager.Instance.AbolishTriggerObj();
    }

}

// ⁅剧情修复⁆ 达塞托马可拉镇-达舒
public class Mission_dx1_1_1 : Mission
{
    private NPCBase dx1_dashu;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_dx1_1_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea<NPCBase>((npc) => { dx1_dashu = npc; }, "k10053", Procedure01);
    }

    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(dx1_dashu, Procedure02);
    }

    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 2, 0.1f));
        // The final zero-length down step turns the NPC to face down at the end of its path.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        dx1_dashu.StartMove(node, Procedure03);
    }

    void Procedure03()
    {
        player.TowardToRole(dx1_dashu);
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure04);
    }

    void Procedure04()
    {
        gameData = DataManager.I.currData;
        // k10020 gets the next main mission; Mission_dx1_2_1 searches for this id.
        NPCLoadData npc = gameData.GetTaskNPCLoadData("k10020");
        npc.areaType = GameAreaType.DX1_T3;
        npc.loadState = LoadState.LoadAndActive;
        npc.missionId = GetNextMainMissionId();

        // k13017 also gets the next main mission and fights while sending its mission param, so
        // its battle feeds Mission_dx1_2_2.
        npc = gameData.GetTaskNPCLoadData("k13017");
        npc.areaType = GameAreaType.DX1_T3;
        npc.loadState = LoadState.LoadAndActive;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;
        npc.missionId = GetNextMainMissionId();

        npc = gameData.GetTaskNPCLoadData("k10038");
        npc.areaType = GameAreaType.DX1_T1;
        npc.loadState = LoadState.LoadAndActive;
        // k10038 uses a fixed mission id instead of the next main mission.
        npc.missionId = 30050;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆达塞托马可拉镇-任务
public class Mission_dx1_2_1 : Mission
{
    private NPCBase duoer;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_dx1_2_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea<NPCBase>((npc) => { duoer = npc; }, "k10020", Procedure01);
    }

    void Procedure01()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(duoer, Procedure02);
    }

    void Procedure02()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 3, 0.1f));
        // Matches the player's row after moving left 3. For example, with player.tY 9 and duoer.tY
        // 6, off is 3 and duoer goes up 3. The arithmetic expects that moving up raises tY.
        int off = player.tY - duoer.tY;
        if (off > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, off, 0.1f));
        }
        else if (off < 0)
        {
            off = Mathf.Abs(off);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, off, 0.1f));
        }
        // The zero-length step makes duoer face left toward the player.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 0, 0.1f));
        duoer.StartMove(node, Procedure03);
    }

    void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure03Plus);
    }

    void Procedure03Plus()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        // Duoer steps up 1 and then turns to face down.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 0, 0.1f));
        duoer.StartMove(node, Procedure04);
    }

    void Procedure04()
    {
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k13017");
        npc.areaType = GameAreaType.DX1_T3;
        npc.loadState = LoadState.LoadAndActive;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;
        npc.missionId = GetNextMainMissionId();

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆达塞托马可拉镇-奖励
public class Mission_dx1_2_2 : Mission
{
    private NPCBase monster_Bubi;
    private NPCBase duoer;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_dx1_2_2");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        // The monster comes from the battle param; duoer is found by id in the area.
        monster_Bubi = ((BattleMissionParam)mp).npc;
        FindNPCInCurrArea<NPCBase>((npc) =>
        {
            duoer = npc;
        }, "k10020", Procedure01);
    }

    void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02()
    {
        base.StartStroyBattle(Procedure03, () =>
        {
            Debug.Log("lose");
        }, true);
    }

    void Procedure03()
    {
        Debug.Log("win");
        Procedure04();
    }

    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        int off = monster_Bubi.tY - player.tY;
        // If the monster is not above the player (off <= 0), it walks straight down 7; otherwise
        // it first sidesteps left 1.
        if (off <= 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 7, 0.1f));
        }
        monster_Bubi.StartMove(node, Procedure05);
    }

    void Procedure05()
    {
        monster_Bubi.gameObject.SetActive(false);
        // Duoer is placed on a fixed tile before the offsets are read, so the walk always starts
        // from that tile.
        duoer.SetRolePoint(0x93, 0x6A);
        int offy = player.tY - duoer.tY;
        // Worked example: with duoer.tX 147 and player.tX 150, offx is -3, so duoer moves right 3.
        int offx = duoer.tX - player.tX;
        MoveCtrlNode node = new MoveCtrlNode();
        if (offx > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, offx, 0.1f));
        }
        else if (offx < 0)
        {
            offx = Mathf.Abs(offx);
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, offx, 0.1f));
        }

        // Up offy-1 stops duoer one tile below the player. For example, player.tY 110 and duoer.tY
        // 106 give up 3.
        node.moveDatas.Add(new MoveCtrlData(RoleDir.up, offy - 1, 0.1f));

        duoer.StartMove(node, Procedure06);
    }

    void Procedure06()
    {
        player.TowardToRole(duoer);
        duoer.TowardToRole(player);
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure07);
    }

    void Procedure07()
    {
        // Worked example: with duoer.tX 148, off is 0, so duoer goes left 1, up 2, right 1 and
        // faces up. For other columns it shifts 1 toward 148 and goes up 1.
        int off = 0x94 - duoer.tX; // 原动画坐标148
        MoveCtrlNode node = new MoveCtrlNode();
        if (off == 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 0, 0.1f));
        }
        else if (off > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.left, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
        }

        duoer.StartMove(node, Procedure08);
    }

    void Procedure08()
    {
        Debug.Log("任務完成");

        duoer.gameObject.SetActive(false);

        // k13017 and k10020 are set not to load in DX1_T3, and four NPCs are set to load in YS_T1;
        // k10003 again has usePositionSettings cleared.
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k13017");
        npc.areaType = GameAreaType.DX1_T3;
        npc.loadState = LoadState.DoNotLoad;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10020");
        npc.areaType = GameAreaType.DX1_T3;
        npc.loadState = LoadState.DoNotLoad;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10040");
        npc.areaType = GameAreaType.YS_T1;
        npc.loadState = LoadState.LoadAndActive;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10003");
        npc.areaType = GameAreaType.YS_T1;
        npc.usePositionSettings = false;
        npc.loadState = LoadState.LoadAndActive;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10007");
        npc.areaType = GameAreaType.YS_T1;
        npc.loadState = LoadState.LoadAndActive;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k10006");
        npc.areaType = GameAreaType.YS_T1;
        npc.loadState = LoadState.LoadAndActive;

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}

// ⁅剧情修复⁆雷沙斯阿塞尔乡村城-看见呱多
public class Mission_3_M_1_1 : Mission
{
    private NPCBase guanzhu3;
    private PlayerControl player;
    private GameData gameData;

    public override void HandleParam(MissionParam mp)
    {
        Debug.Log("Mission_3_M_1_1");

        player = PlayerControl.Instance;
        GameUIControl.Instance.NotAllowControl();

        FindNPCInCurrArea<NPCBase>((npc) => { guanzhu3 = npc; }, "k16004", Procedure01);
    }

    void Procedure01()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[0], Procedure02);
    }

    void Procedure02()
    {
        MapManager.Instance.GetExcalmatoryMark().Play(guanzhu3, Procedure03);
    }

    void Procedure03()
    {
        UIDialogMenu.Instance.Open(pickUpDialogIds[1], Procedure04);
    }

    void Procedure04()
    {
        MoveCtrlNode node = new MoveCtrlNode();
        int offY = guanzhu3.tY - player.tY;
        // If the NPC is above the player (offY > 0), it takes the shorter path right 6, down 2,
        // right 3. Otherwise it goes down 1, right 2 and up 1 around the player before the same
        // kind of route.
        if (offY > 0)
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 6, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        }
        else
        {
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.up, 1, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 4, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.down, 2, 0.1f));
            node.moveDatas.Add(new MoveCtrlData(RoleDir.right, 3, 0.1f));
        }
        guanzhu3.StartMove(node, Procedure05);
    }

    void Procedure05()
    {
        guanzhu3.gameObject.SetActive(false);
        // The same k16004 record is set not to load in GD_T2_DX_L2 and then, on a second lookup,
        // to load in GD_T2_H7_L3 as a battle NPC with the next main mission.
        NPCLoadData npc = DataManager.I.currData.GetTaskNPCLoadData("k16004");
        npc.areaType = GameAreaType.GD_T2_DX_L2;
        npc.loadState = LoadState.DoNotLoad;

        npc = DataManager.I.currData.GetTaskNPCLoadData("k16004");
        npc.areaType = GameAreaType.GD_T2_H7_L3;
        npc.loadState = LoadState.LoadAndActive;
        npc.battleState = NPCBattleState.BattleAndSendMissionParam;
        npc.missionId = GetNextMainMissionId();

        SetState(MissionState.Finish);
        GameUIControl.Instance.AllowControl();
    }

}
