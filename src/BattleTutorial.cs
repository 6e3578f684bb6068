/*
 * Runs two scripted tutorial battles on a self-creating singleton component. Play hides the
 * information panels and picks either PlayNormal or PlayCapture. It wraps the caller's callback so
 * that the panels reopen and the component destroys itself once the battle ends. Each battle is a
 * chain of nested callbacks: entering the fight scene, loading the tutorial UI, the VS animation,
 * turn counters and the entry animations each start the next step. The chain then waits for skill
 * clicks that apply fixed damage through CaculateSkillForTutorial. Both battles end in the same
 * order: release the battle Pokémon, unload effects, exit the fight and delete the tutorial panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newbie;

public class BattleTutorial : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy, so the next Instance access after a tutorial finishes builds a fresh
    /// object with fresh templates.
    /// </summary>
    private static BattleTutorial _instance;
    /// <summary>
    /// Opponent template for the normal tutorial; cLeft and cRight are the player and target
    /// templates for the capture tutorial.
    /// </summary>
    private PokemonData right;
    private PokemonData cLeft;
    private PokemonData cRight;
    /// <summary>
    /// Ball list shown in the catch menu of the capture tutorial; Init adds one entry.
    /// </summary>
    private List<ItemData> balls = new List<ItemData>();

    public static BattleTutorial Instance
    {
        get
        {
            if (_instance == null)
            {
                // The lazy getter creates a new GameObject on first use and fills the Pokémon
                // templates before returning.
                _instance = new GameObject("BattleTutorial").AddComponent<BattleTutorial>();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Builds the fixed tutorial Pokémon, each with a set level and equipped skills, plus a single
    /// ball entry.
    /// </summary>
    private void Init()
    {
        right = new PokemonData();
        right.hashId = 10046;
        right.lv = 2;
        right.skillEquiped.Add(new SkillData() { hashId = 1036, times = 5 });

        cLeft = new PokemonData();
        cLeft.hashId = 10019;
        cLeft.lv = 5;
        cLeft.skillEquiped.Add(new SkillData() { hashId = 1014, times = 5 });
        cLeft.skillEquiped.Add(new SkillData() { hashId = 1006, times = 5 });

        cRight = new PokemonData();
        cRight.hashId = 10043;
        cRight.lv = 3;

        balls.Add(new ItemData() { hashId = 3004, amount = 1 });
    }

    void OnDestroy()
    {
        balls.Clear();

        right = null;
        cLeft = null;
        cRight = null;

        _instance = null;
    }

    public enum Mode
    {
        Normal,
        Capture
    }

    public void Play(Mode mode, Action callback)
    {
        AudioManager.Instance.BattleBGMPlay(BattleSound.CombatMusic);
        // Panels are closed only if the information panel instance exists, and end reopens them
        // under the same check.
        if (Panel_Information.Instance != null)
            Panel_Information.Instance.Close_RootAll();
        Action end = () =>
        {
            // The caller's callback runs first; the panels then reopen and the GameObject is
            // destroyed, which triggers OnDestroy and clears the singleton.
            callback();
            if (Panel_Information.Instance != null)
                Panel_Information.Instance.Open_RootAll();
            Destroy(gameObject);
        };
        switch (mode)
        {
            case Mode.Normal:
                PlayNormal(end);
                break;
            case Mode.Capture:
                PlayCapture(end);
                break;
        }
    }

    private void PlayNormal(Action callback)
    {
        GameData gd = DataManager.I.currData;

        Panel_Fighting bUI = null;
        UIBattleTutorial tUI = null;

        // The player uses their own first Pokémon from save data, while the opponent is built from
        // the right template after its HP and PP are restored.
        BattlePkm bpL = BattlePkm.GeneratePokemon(gd.GetPokemon(0), true);
        bpL.SetUpSceneIndex(0);
        bpL.SetUpPlayerId(0);

        right.ResetHpAndPP();
        BattlePkm bpR = BattlePkm.GeneratePokemon(right, false);
        bpR.SetUpSceneIndex(0);
        bpR.SetUpPlayerId(1);

        // Captures tUI and bUI by reference, so it must only run after loadUIEnd has assigned
        // them. ExitFighting receives the wrapped end action from Play.
        Action release = () =>
        {
            bpL.Release();
            bpR.Release();
            BattlePkm.Clear();
            MonoSingleton<BattleBuffMgr>.Instance.UnLoadPrefabs();
            FightManager.Instance.ExitFighting(callback);
            // The panel is deleted before tUI is nulled, because the delete call needs
            // tUI.gameObject.
            GameUIControl.Instance.DeletePanel(tUI.gameObject);
            tUI = null;
        };

        // Installed as the skill click handler only after the intro animations finish. It blocks
        // input, forces the damage and plays the hit.
        Action<int, bool, int> clickSkBtn = (skillId, left, sceneIndex) =>
        {
            tUI.ShowTips(false);
            tUI.EnableInput(false);

            BattleMsg.Log(true, string.Format(Localization.Get("k5124"), bpL.pkmName), null);

            BattleAction ba = new BattleAction();
            ba.mainAction = MainAction.Skill;
            ba.actioner = bpL.GetLeftPairTarget();
            ba.target = bpR.GetLeftPairTarget();
            ba.skillId = skillId;
            {
                int health = (int)bpR.health;
                int maxHealth = (int)bpR.maxHealth;
                // A full-health opponent takes half its max health, rounded, and a damaged one
                // takes its current health. For example, with max health 20 the first click deals
                // 10 and the second click deals the remaining 10, so the opponent faints on the
                // second turn.
                ba.CaculateSkillForTutorial(health == maxHealth ? Mathf.RoundToInt(maxHealth * 0.5F) : health);
            }
            SkillDataInDB sk = SkillDataMgr.Instance.GetData(ba.skillId);

            // Runs after the hit and HP bar animation. A surviving opponent starts turn 2 and the
            // skill panel returns; a fainted one leads to the win sequence.
            Action turnEnd = () =>
            {
                if (!bpR.deaded)
                {
                    Action showTipsUI = () =>
                    {
                        tUI.ShowTips(true);
                        tUI.EnableInput(true);
                    };
                    Action selectBtnAnimEnd = () =>
                    {
                        bUI.ShowSelectPanel(true);
                        WaitIt(showTipsUI);
                    };
                    TurnCounter(2, selectBtnAnimEnd);
                    return;
                }
                Action bubbleEnd = () =>
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.BattleOtherSoundPlay(BattleSound.BattleSucess);
                    tUI.EnableInput(true);
                    // Builds a win result for the player's first Pokémon. Old level, HP and
                    // experience are recorded before the defeated opponent's experience and effort
                    // points are applied.
                    BattleResult result = new BattleResult();
                    result.leftWinner = true;

                    UIInfo info = new UIInfo();
                    info.pkmId = bpL.hashId;
                    info.pokemonName = bpL.pkmName;
                    info.iconName = bpL.icon;
                    PokemonData curData = gd.GetPokemon(0);
                    // A clone of the effort stats before the gain; it is turned into per-stat
                    // differences further down.
                    info.abilitiesUp = curData.struggling.Clone();
                    info.oldLevel = curData.lv;
                    info.oldHealth = curData.hp;
                    info.oldExp = curData.exp;
                    info.expMaxOld = curData.GetExpNeed();
                    result.baseInfo.Add(info);

                    curData.ApplyExpUp(bpR.exp);
                    curData.struggling.AddStruggling(bpR.struggling);

                    // Skill learning is checked after experience is added, so a level gained in
                    // this battle can unlock skills.
                    List<SkillData> newSkillLearned = curData.TryLearnNewSkill();
                    if (newSkillLearned.Count > 0)
                        result.newSkInfo.Add(new GetNewSkillUIInfo()
                        {
                            target = curData,
                            skillLearned = newSkillLearned
                        });

                    PokemonAbility newEffort = curData.struggling.Clone();
                    // Each stat now holds the gain instead of the old value. For example, attack
                    // effort of 4 before and 6 after is stored as 2.
                    info.abilitiesUp.health = newEffort.health - info.abilitiesUp.health;
                    info.abilitiesUp.attack = newEffort.attack - info.abilitiesUp.attack;
                    info.abilitiesUp.defence = newEffort.defence - info.abilitiesUp.defence;
                    info.abilitiesUp.specificAttack = newEffort.specificAttack - info.abilitiesUp.specificAttack;
                    info.abilitiesUp.specificDefence = newEffort.specificDefence - info.abilitiesUp.specificDefence;
                    info.abilitiesUp.speed = newEffort.speed - info.abilitiesUp.speed;
                    info.newLevel = curData.lv;
                    info.newHealth = curData.hp;
                    info.curExp = curData.GetExp();
                    info.expMax = curData.GetExpNeed();
                    // Battle PP is written back to the saved skills only when the Pokémon did not
                    // level up.
                    if (!info.LevelUped())
                        curData.SetSkillEquipedPP(bpL.skills);
                    result.CaculateExpInfos();

                    // Runs after the win panel closes. If a skill was learned, the new-skill panel
                    // is shown first and release waits until it closes; otherwise release runs at
                    // once.
                    bUI.finishShowResult = () =>
                    {
                        if (result.IsGetNewSkill())
                        {
                            Action<GameObject> showSkillUI = go =>
                            {
                                Panel_GetNewSkill skUI = go.GetComponent<Panel_GetNewSkill>();
                                Action skUIClosed = () =>
                                {
                                    GameUIControl.Instance.DeletePanel(skUI.gameObject);
                                    release();
                                };
                                skUI.Show(result.newSkInfo, skUIClosed);
                            };
                            GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetSkill, showSkillUI);
                            return;
                        }
                        release();
                    };

                    bUI.ShowWinPanel(result.baseInfo);
                };

                WaitIt(bubbleEnd);
            };

            // A fainted opponent plays its death animation before turnEnd, so the win sequence
            // starts only after that animation.
            Action skEnd = () =>
            {
                if (bpR.deaded)
                    bpR.ApplyDead(turnEnd);
                else
                    turnEnd();
            };

            Action dmgEnd = () =>
            {
                // Applies only the first hit to the first target; the tutorial skill is treated as
                // a single hit.
                bpR.ApplyDamage(ba.dmgTargets[0].skDmgs[0]);
                StartCoroutine(WaitForHPBarAnimEnd(bpR, skEnd));
            };

            // Skills with an effect load and play it, dealing damage on hit and waiting for the HP
            // bar when it finishes. If the effect cannot be obtained after loading, the plain
            // damage path is used instead.
            if (sk.HasFx())
            {
                BattleBuffMgr mgr = MonoSingleton<BattleBuffMgr>.Instance;
                // The effect is limited to one hit, so damage is applied exactly once.
                mgr.Load(sk.fxName, () =>
                {
                    SkillFxAnim skFX = mgr.GetSkillFxAnim(sk.fxName);
                    if (skFX == null)
                        dmgEnd();
                    else
                        skFX
                            .SetMaxHitTimes(1)
                            .SetOnHitTarget(() => bpR.ApplyDamage(ba.dmgTargets[0].skDmgs[0]))
                            .SetOnFinished(() => StartCoroutine(WaitForHPBarAnimEnd(bpR, skEnd)))
                            .SetInfo(ba.GetSkillFxInfo())
                            .Play();
                });
            }
            else
                dmgEnd();
        };

        // Final step of the intro chain: tips and input are turned on and skill clicks start being
        // handled.
        Action showUIEnd = () =>
        {
            tUI.ShowTips(true);
            tUI.EnableInput(true);
            bUI.skillClick = clickSkBtn;
        };

        Action initUIEnd = () =>
        {
            bUI.ShowSelectPanel(true);
            WaitIt(showUIEnd);
        };

        // Only the Fight button is enabled here; catch, recover, run and switch are all disabled
        // for the normal tutorial.
        Action pkLEnterAnimEnd = () =>
        {
            bUI.UpdateSkillList(bpL, bpL.skills);
            bUI.SetSelectBtnState(FSelectType.Catch, false, false);
            bUI.SetSelectBtnState(FSelectType.Recover, false, false);
            bUI.SetSelectBtnState(FSelectType.Runaway, false, false);
            bUI.SetSelectBtnState(FSelectType.Elves, false, false);

            bUI.SetSelectBtnState(FSelectType.Fight, true, true);

            WaitIt(initUIEnd);
        };

        Action pkREnterAnimEnd = () =>
        {
            bpL.ApplyEnterRoom(pkLEnterAnimEnd, null);
        };

        // Actions run in reverse of how they are declared here: scene entry, UI load, VS
        // animation, turn 1 counter, opponent entry, player entry, button setup, then input.
        Action counterAnimEnd = () =>
        {
            tUI.EnableInput(false);
            bpR.ApplyEnterRoom(pkREnterAnimEnd, null);
        };

        Action vsAnimEnd = () =>
        {
            bUI.ShowMsgBoxPanel(true);
            TurnCounter(1, counterAnimEnd);
        };
        Action<GameObject> loadUIEnd = (go) =>
        {
            tUI = UISingleton<UIBattleTutorial>.Instance;

            VSAnimInfo vsaInfo = new VSAnimInfo();
            vsaInfo.leftPlayer = gd.GetPlayerIconName();
            vsaInfo.rightPlayer = gd.GetRivalIconName();

            // One slot for each of the six party positions: owned positions get 1 and the rest get
            // 3. For example, a party of two gives {1, 1, 3, 3, 3, 3}.
            vsaInfo.leftPokemonBall = new int[6];
            List<PokemonData> curList = gd.GetPokemons();
            int k = 0;
            int count = curList.Count;
            for (; k < 6; k++)
            {
                vsaInfo.leftPokemonBall[k] = k < count ? 1 : 3;
            }
            vsaInfo.rightPokemonBall = new int[] { 1, 3, 3, 3, 3, 3 };
            vsaInfo.leftName = gd.playerName;
            vsaInfo.rightName = gd.rivalName;

            // bUI is assigned here, after the tutorial UI has loaded, and every later step in the
            // chain uses it.
            bUI = Panel_Fighting.Instance;
            bUI.PlayVSAnim(vsaInfo, vsAnimEnd);
        };
        Action onEnterEnd = () =>
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_battle_tutorial, loadUIEnd);
        };
        FightManager.Instance.EnterFighting(FightSceneType.Field, 1, 1, onEnterEnd);
    }

    private IEnumerator WaitForHPBarAnimEnd(BattlePkm bp, Action callback)
    {
        // Checks the HP bar flag once per frame and runs the callback the first frame it is off; a
        // null callback is skipped.
        while (true)
        {
            bool loop = false;
            if (bp.playingHPBarAnim)
            {
                loop = true;
            }
            if (loop)
                yield return 1;
            else
                break;
        }
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Delay in seconds used by WaitIt and by each half of TurnCounter.
    /// </summary>
    public const float interval = 0.2F;

    private void WaitIt(Action callback)
    {
        LogicHelper.WaitForSeconds(callback, interval);
    }

    /// <summary>
    /// Waits one interval, logs the turn number, then waits another interval before the callback,
    /// 0.4 seconds in total.
    /// </summary>
    private void TurnCounter(int turns, Action callback)
    {
        Action showTurnCounter = () =>
        {
            BattleMsg.Log(string.Format(Localization.Get("k5086"), turns), null);
            LogicHelper.WaitForSeconds(callback, interval);
        };

        LogicHelper.WaitForSeconds(showTurnCounter, interval);
    }

    private void PlayCapture(Action callback)
    {
        // Both capture Pokémon are rebuilt from templates with full HP and PP, so repeat runs
        // start from the same state.
        cLeft.ResetHpAndPP();
        cRight.ResetHpAndPP();
        BattlePkm bpL = BattlePkm.GeneratePokemon(cLeft, true);
        BattlePkm bpR = BattlePkm.GeneratePokemon(cRight, false);
        bpL.SetUpSceneIndex(0);
        bpL.SetUpPlayerId(0);

        bpR.SetUpSceneIndex(0);
        bpR.SetUpPlayerId(1);

        UIBattleTutorial2 tUI = null;
        Panel_Fighting bUI = null;

        // Stage of the capture script: 0 after the first hit, 1 after the second, 2 once the
        // container is clicked, and 3 once the catch button is pressed. Each stage is passed to
        // ShowTips.
        int steps = 0;
        int maxHealth = (int)bpR.maxHealth;
        // Splits max health minus 3 over two hits so that the target is left at exactly 3 HP. For
        // example, max health 21 gives 18, split as 9 and 9, so HP goes 21, 12, 3.
        int[] dmgs = new int[2];
        {
            dmgs[0] = Mathf.RoundToInt((maxHealth - 3) * 0.5F);
            dmgs[1] = (maxHealth - 3) - dmgs[0];
        }
        // Picks which preset hit the next skill click uses; the second hit also moves steps to 1.
        int dmgIndex = 0;

        Action release = () =>
        {
            bpL.Release();
            bpR.Release();
            BattlePkm.Clear();
            MonoSingleton<BattleBuffMgr>.Instance.UnLoadPrefabs();
            FightManager.Instance.ExitFighting(callback);
            GameUIControl.Instance.DeletePanel(tUI.gameObject);
            tUI = null;
        };

        Action<int, bool, int> clickSkBtn = (skillId, left, sceneIndex) =>
        {
            tUI.HideTips();
            tUI.EnableInput(false);

            BattleMsg.Log(true, string.Format(Localization.Get("k5124"), bpL.pkmName), null);

            BattleAction ba = new BattleAction();
            ba.mainAction = MainAction.Skill;
            ba.actioner = bpL.GetLeftPairTarget();
            ba.target = bpR.GetLeftPairTarget();
            ba.skillId = skillId;
            if (dmgIndex == 0)
            {
                ba.CaculateSkillForTutorial(dmgs[0]);
                dmgIndex = 1;
            }
            else if (dmgIndex == 1)
            {
                ba.CaculateSkillForTutorial(dmgs[1]);
                // dmgIndex stays at 1 after this point, so any further click would reuse dmgs[1].
                steps = 1;
            }
            SkillDataInDB sk = SkillDataMgr.Instance.GetData(ba.skillId);

            Action turnEnd = () =>
            {
                // Stage 0 shows turn 2 and lets the player attack again. Stage 1 starts the
                // capture script after turn 3.
                switch (steps)
                {
                    case 0:
                        {
                            Action showTipsUI = () =>
                            {
                                tUI.ShowTips(steps);
                                tUI.EnableInput(true);
                            };
                            Action selectBtnAnimEnd = () =>
                            {
                                bUI.ShowSelectPanel(true);
                                WaitIt(showTipsUI);
                            };
                            TurnCounter(2, selectBtnAnimEnd);
                        }
                        break;

                    case 1:
                        {
                            // Runs on the first container click after turn 3. It clears the
                            // container event, so it fires only once, and installs a one-time
                            // listener on the first select node that leads to the catch menu.
                            Action clickContainer = () =>
                            {
                                steps = 2;
                                tUI.ShowTips(steps);
                                UIEventListener catchBtnListener = null;
                                UIEventListener ballListener = null;
                                Action clickCaptureBtn = () =>
                                {
                                    // Turns off recover, run and switch, sets Fight to false and
                                    // true, and enables Catch, so only the ball can be used next.
                                    tUI.EnableInput(false);
                                    steps = 3;
                                    tUI.ShowTips(steps);
                                    bUI.SetSelectBtnState(FSelectType.Recover, false, false);
                                    bUI.SetSelectBtnState(FSelectType.Runaway, false, false);
                                    bUI.SetSelectBtnState(FSelectType.Elves, false, false);

                                    bUI.SetSelectBtnState(FSelectType.Fight, false, true);

                                    // Filled in loadCaptureUI before showCaptureUI runs, since the
                                    // lambda reads this variable by reference.
                                    PokemonData captured = null;
                                    Action<GameObject> showCaptureUI = go =>
                                    {
                                        go.GetComponent<UICapturedTip>().Open(CapturedTitle.CapANewPkm, captured, release, false);
                                    };
                                    Action loadCaptureUI = () =>
                                    {
                                        tUI.EnableInput(true);
                                        bUI.ShowMsgBoxPanel(false);
                                        PokemonMgr pmgr = PokemonMgr.Instance;
                                        PokemonDataInDB pkmDB = pmgr.GetPokemonDataInDB(bpR.hashId);
                                        // The caught Pokémon is newly generated from the target's
                                        // database entry at its battle level and is not the battle
                                        // instance itself.
                                        captured = pkmDB.RandomPokemon(bpR.level);
                                        GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData, showCaptureUI);
                                    };
                                    Action captureAnimEnd = () =>
                                    {
                                        BattleMsg.Log(true, Localization.Get("k5125"), null);
                                        WaitIt(loadCaptureUI);
                                    };

                                    Action<int> useBall = itemId =>
                                    {
                                        tUI.HideTips();
                                        tUI.EnableInput(false);
                                        // The capture is forced to succeed; its animation leads to
                                        // the success message and then the capture panel, whose
                                        // close runs release.
                                        bpR.ApplyCaptured(true, captureAnimEnd);
                                    };

                                    // Listener on the first ball slot; it destroys itself after a
                                    // click, so the ball can only be used once.
                                    ballListener = UIEventListener.Get(bUI.catchList[0].gameObject);
                                    ballListener.onClick = go =>
                                    {
                                        tUI.HideTips();
                                        tUI.EnableInput(false);
                                        tUI.EnableInput(true);
                                        useBall(0);
                                        if (ballListener != null)
                                            Destroy(ballListener);
                                    };
                                    bUI.SetSelectBtnState(FSelectType.Catch, true, true);
                                    tUI.EnableInput(true);
                                    // Removes the catch-button listener once it has fired, so a
                                    // second press does nothing.
                                    if (catchBtnListener != null)
                                        Destroy(catchBtnListener);
                                };
                                catchBtnListener = UIEventListener.Get(bUI.selNodes[0].gameObject);
                                catchBtnListener.onClick = go =>
                                {
                                    clickCaptureBtn();
                                };
                                tUI.EnableInput(true);
                                // Clears the container event so the container click does not run
                                // again.
                                tUI.SetContainerEvent(null);
                            };
                            Action showTipsUI = () =>
                            {
                                tUI.SetContainerEvent(clickContainer);
                                tUI.ShowTips(steps);
                            };
                            Action selectBtnAnimEnd = () =>
                            {
                                bUI.ShowSelectPanel(true);
                                WaitIt(showTipsUI);
                            };
                            TurnCounter(3, selectBtnAnimEnd);
                        }
                        break;
                }
            };

            Action dmgEnd = () =>
            {
                // No faint check here: the split damage always leaves the target at 3 HP, so
                // turnEnd follows directly.
                bpR.ApplyDamage(ba.dmgTargets[0].skDmgs[0]);
                StartCoroutine(WaitForHPBarAnimEnd(bpR, turnEnd));
            };

            if (sk.HasFx())
            {
                BattleBuffMgr mgr = MonoSingleton<BattleBuffMgr>.Instance;
                mgr.Load(sk.fxName, () =>
                {
                    SkillFxAnim skFX = mgr.GetSkillFxAnim(sk.fxName);
                    if (skFX == null)
                        dmgEnd();
                    else
                        skFX
                        .SetMaxHitTimes(1)
                        .SetOnHitTarget(() => bpR.ApplyDamage(ba.dmgTargets[0].skDmgs[0]))
                        .SetOnFinished(() => StartCoroutine(WaitForHPBarAnimEnd(bpR, turnEnd)))
                        .SetInfo(ba.GetSkillFxInfo())
                        .Play();
                });
            }
            else
                dmgEnd();
        };

        Action showUIEnd = () =>
        {
            tUI.ShowTips(steps);
            tUI.EnableInput(true);
            bUI.skillClick = clickSkBtn;
        };

        Action initUIEnd = () =>
        {
            bUI.ShowSelectPanel(true);
            WaitIt(showUIEnd);
        };

        Action pkLEnterAnimEnd = () =>
        {
            BattleMsg.Log(true, Localization.Get("k5126"), null);
            List<string> ballIcons = new List<string>();
            // Collects the icon name of each ball so the catch list can show them next to the ball
            // data.
            for (int i = 0, len = this.balls.Count; i < len; i++)
            {
                ballIcons.Add(this.balls[i].GetItemIconName());
            }
            bUI.UpdateCatchList(this.balls, ballIcons);
            bUI.UpdateSkillList(bpL, bpL.skills);
            // Catch and Recover are shown but disabled at first, while Fight is enabled; Catch is
            // enabled later in stage 3.
            bUI.SetSelectBtnState(FSelectType.Catch, true, false);
            bUI.SetSelectBtnState(FSelectType.Recover, true, false);
            bUI.SetSelectBtnState(FSelectType.Runaway, false, false);
            bUI.SetSelectBtnState(FSelectType.Elves, false, false);

            bUI.SetSelectBtnState(FSelectType.Fight, true, true);

            WaitIt(initUIEnd);
        };

        Action pkREnterAnimEnd = () =>
        {
            BattleMsg.Log(false, Localization.Get("k5127"), null);
            // Gives the tutorial UI the target's HP bar widget before the player's Pokémon enters.
            tUI.SetHPBar(bpR.controller.GetHpBarWidget());
            bpL.ApplyEnterRoom(pkLEnterAnimEnd, null);
        };

        Action counterAnimEnd = () =>
        {
            tUI.EnableInput(false);
            bpR.ApplyEnterRoom(pkREnterAnimEnd, null);
        };

        Action vsAnimEnd = () =>
        {
            bUI.ShowMsgBoxPanel(true);
            TurnCounter(1, counterAnimEnd);
        };
        Action<GameObject> loadUIEnd = go =>
        {
            tUI = UISingleton<UIBattleTutorial2>.Instance;

            VSAnimInfo vsaInfo = new VSAnimInfo();
            vsaInfo.leftPlayer = "icon_Assistant";
            vsaInfo.rightPlayer = bpR.icon;

            // The capture battle uses a fixed assistant icon and name and a one-Pokémon ball
            // display on each side, instead of save data.
            vsaInfo.leftPokemonBall = new int[] { 1, 3, 3, 3, 3, 3 };
            vsaInfo.rightPokemonBall = new int[] { 1, 3, 3, 3, 3, 3 };
            vsaInfo.leftName = Localization.Get("k10003");
            vsaInfo.rightName = bpR.pkmName;

            bUI = Panel_Fighting.Instance;
            bUI.PlayVSAnim(vsaInfo, vsAnimEnd);
        };
        Action onEnterEnd = () =>
        {
            if (GameUIControl.Instance != null)
            {                GameUIControl.Instance.LoadUINP(GameUIType.pnl_battle_tutorial2, loadUIEnd);
            }
        };

        if (FightManager.Instance != null)
        {
            FightManager.Instance.EnterFighting(FightSceneType.Field, 1, 1, onEnterEnd);
        }
    }
}
