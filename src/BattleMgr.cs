/*
 * Runs one battle as a coroutine between two queued sides. AddPlayer queues the sides, and
 * StartBattle takes the first two as left and right, then starts Run. Run enters the fight scene,
 * routes panel clicks into Choose, and sends out each side's first living pokemon. It then loops
 * over turns until an outcome is set, and Finish closes the battle. Every animation, message and
 * panel that reports back through a callback is waited on with Await, which polls once per frame.
 * The player's choice reaches PlayTurn through the shared fields waitingChoice and choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a turn-based battle between the added players (the first is the player's side) and reports its result.
/// </summary>
public class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// Set by StartBattle. It decides whether the VS animation plays, which buttons are enabled,
    /// which drops are given and whether a loss sends the player to the born point.
    /// </summary>
    public BattleMode mode;
    /// <summary>
    /// True from StartBattle until Finish has cleaned up, and a StartBattle call made while it is
    /// true is refused.
    /// </summary>
    public bool battling;
    public bool isEscape;
    /// <summary>
    /// Counts the turns played, and EndTurn compares it with SkillMissHitDeal.dontMoveTurn.
    /// </summary>
    public int turns;

    /// <summary>
    /// None keeps the turn loop running. Caught sets leftWinner like Win, but only Win gives exp,
    /// drops and the win panel.
    /// </summary>
    private enum Outcome
    {
        None,
        Win,
        Lose,
        Escape,
        Caught,
    }

    /// <summary>
    /// Filled by AddPlayer and emptied by StartBattle whether or not the battle starts.
    /// </summary>
    private List<BattlePlayer> players = new List<BattlePlayer>();
    private BattlePlayer left;
    private BattlePlayer right;
    private BattlePkm leftActive;
    private BattlePkm rightActive;
    private Panel_Fighting panel;
    private Outcome outcome;
    /// <summary>
    /// Set by PlayTurn while it waits for the player. Choose and OnClickElves do nothing unless it
    /// is true, so clicks outside the choosing phase are dropped.
    /// </summary>
    private bool waitingChoice;
    private BattleAction choice;
    /// <summary>
    /// The pokemon that used the skill with id 1271 this turn. Damage aimed at it counts as a miss
    /// while isHitMiss is set, and EndTurn clears it.
    /// </summary>
    private BattlePkm protectedPkm;

    public void AddPlayer(BattlePlayer player)
    {
        players.Add(player);
    }

    public void StartBattle(BattleMode battleMode, FightSceneType sceneType, Action<BattleResult> end = null)
    {
        if (battling || players.Count < 2)
        {
            Debug.LogWarning("[Error] a battle needs two players and no battle going on");
            // A refused call also empties the queue, so leftover players are not paired into the
            // next battle.
            players.Clear();
            return;
        }
        mode = battleMode;
        left = players[0];
        right = players[1];
        players.Clear();
        battling = true;
        isEscape = false;
        turns = 0;
        outcome = Outcome.None;
        protectedPkm = null;
        // Resets the miss and hit state carried between turns before a new battle begins.
        SkillMissHitDeal.Instance.DataReset();
        StartCoroutine(Run(sceneType, end));
    }

    private IEnumerator Run(FightSceneType sceneType, Action<BattleResult> end)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.BattleBGMPlay(BattleSound.CombatMusic);
        // The panel is only fetched after EnterFighting has reported back, because
        // Panel_Fighting.Instance is read on the next line.
        yield return Await(cb => FightManager.Instance.EnterFighting(sceneType, 1, 1, cb));
        panel = Panel_Fighting.Instance;
        // These handlers only record a choice through Choose. The skill handler ignores teamLeft
        // and sceneIndex.
        panel.skillClick = (skillId, teamLeft, sceneIndex) => Choose(new BattleAction() { mainAction = MainAction.Skill, skillId = skillId });
        panel.catchClick = itemId => Choose(new BattleAction() { mainAction = MainAction.Catch, itemId = itemId });
        panel.recoverClick = itemId => Choose(new BattleAction() { mainAction = MainAction.Recover, itemId = itemId });
        panel.runawayClick = () => Choose(new BattleAction() { mainAction = MainAction.Runaway });
        panel.elvesClick = OnClickElves;
        panel.ShowMsgBoxPanel(true);
        if (mode != BattleMode.FieldMonster)
        {
            yield return Await(cb => panel.PlayVSAnim(GetVSAnimInfo(), cb));
        }

        // The enemy's pokemon enters before the player's. A side with no living pokemon sends
        // nothing out.
        rightActive = right.NextAlive();
        leftActive = left.NextAlive();
        if (rightActive != null)
        {
            yield return Enter(rightActive);
        }
        if (leftActive != null)
        {
            yield return Enter(leftActive);
        }
        // Decides the outcome before any turn is played. If the player has no living pokemon, the
        // result is Lose even when the enemy also has none.
        outcome = leftActive == null ? Outcome.Lose : (rightActive == null ? Outcome.Win : Outcome.None);
        while (outcome == Outcome.None)
        {
            turns++;
            yield return Log(string.Format(Localization.Get("k5086"), turns));
            yield return PlayTurn();
            EndTurn();
            if (outcome == Outcome.None)
            {
                // Replacements happen only while the battle is still undecided after the turn.
                yield return ReplaceFainted();
            }
        }
        yield return Finish(end);
    }

    private VSAnimInfo GetVSAnimInfo()
    {
        GameData gd = DataManager.I.currData;
        VSAnimInfo info = new VSAnimInfo();
        info.leftPlayer = gd.GetPlayerIconName();
        info.leftName = gd.playerName;
        info.rightPlayer = right.pokemons[0].icon;
        info.rightName = right.pokemons[0].pkmName;
        info.leftPokemonBall = GetBalls(left);
        info.rightPokemonBall = GetBalls(right);
        return info;
    }

    private int[] GetBalls(BattlePlayer player)
    {
        // Six slots, one per party place: 1 for a living pokemon, 2 for a fainted one, 3 past the
        // end of the party. A party of four with the second fainted gives 1, 2, 1, 1, 3, 3.
        int[] balls = new int[6];
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i] = i >= player.pokemons.Count ? 3 : (player.pokemons[i].deaded ? 2 : 1);
        }
        return balls;
    }

    private IEnumerator Enter(BattlePkm pkm)
    {
        pkm.SetUpSceneIndex(0);
        yield return Await(cb => pkm.ApplyEnterRoom(cb, null));
        // Player pokemon use battle_go. Enemies use battle_appear in a field battle and
        // battle_send otherwise.
        string key = pkm.teamLeft ? "battle_go" : (mode == BattleMode.FieldMonster ? "battle_appear" : "battle_send");
        yield return Log(Format(key, pkm.pkmName));
    }

    private IEnumerator PlayTurn()
    {
        BattleAction mine = null;
        // A pokemon that cannot act gives no choice and only the rest message is logged.
        if (leftActive.actionAble)
        {
            SetUpPanel();
            choice = null;
            waitingChoice = true;
            panel.ShowSelectPanel(true);
            // Waits frame by frame until a panel click reaches Choose.
            while (waitingChoice)
            {
                yield return null;
            }
            mine = choice;
            // UseSkill and the loop below read the left flag of these pairs to pick which active
            // pokemon acts and which one is hit.
            mine.actioner = leftActive.GetLeftPairTarget();
            mine.target = rightActive.GetLeftPairTarget();
        }
        else
        {
            yield return Log(Format("battle_rest", leftActive.pkmName));
        }

        BattleAction theirs = null;
        // The enemy rests, uses the skill picked by NextSkillIndex, or does nothing when it has no
        // skills.
        if (!rightActive.actionAble)
        {
            yield return Log(Format("battle_rest", rightActive.pkmName));
        }
        else if (rightActive.skills.Count > 0)
        {
            theirs = new BattleAction();
            theirs.mainAction = MainAction.Skill;
            theirs.skillId = rightActive.skills[rightActive.NextSkillIndex()].hashId;
            theirs.actioner = rightActive.GetLeftPairTarget();
            theirs.target = leftActive.GetLeftPairTarget();
        }

        List<BattleAction> actions = new List<BattleAction>();
        if (mine != null)
        {
            actions.Add(mine);
        }
        if (theirs != null)
        {
            actions.Add(theirs);
        }
        // The player goes first unless both sides act, the player chose a skill and the enemy is
        // strictly faster. With speeds 50 and 60 the enemy moves first, while at equal speed the
        // player does. Catch, Recover, Switch and Runaway always come before the enemy.
        if (mine != null && theirs != null && mine.mainAction == MainAction.Skill && rightActive.GetSpeed() > leftActive.GetSpeed())
        {
            actions.Reverse();
        }
        foreach (BattleAction action in actions)
        {
            BattlePkm user = action.actioner.left ? leftActive : rightActive;
            // A pokemon that fainted or was caught earlier in the turn loses its action.
            if (user.deaded || user.captured)
            {
                continue;
            }
            yield return DoAction(action, user);
            // A capture, escape or Win/Lose ends the turn at once, so the remaining action is
            // skipped.
            if (outcome != Outcome.None)
            {
                yield break;
            }
        }
    }

    private void SetUpPanel()
    {
        GameData gd = DataManager.I.currData;
        // Only items with a positive amount whose database type matches are offered.
        List<ItemData> balls = gd.items.FindAll(i => i.amount > 0 && IsItemType(i.hashId, BallType));
        List<ItemData> recovers = gd.items.FindAll(i => i.amount > 0 && IsItemType(i.hashId, RecoverType));
        panel.UpdateSkillList(leftActive, leftActive.skills);
        panel.UpdateCatchList(balls, balls.ConvertAll(i => i.GetItemIconName()));
        panel.UpdateRecoverList(recovers, recovers.ConvertAll(i => i.GetItemIconName()));
        panel.UpdateElvesList(left.pokemons);
        // Catching only works in field battles with at least one ball. Running away is allowed in
        // field and god battles. Switching needs another party member that has not fainted, and
        // Fight is always enabled.
        panel.SetSelectBtnState(FSelectType.Catch, mode == BattleMode.FieldMonster && balls.Count > 0, false);
        panel.SetSelectBtnState(FSelectType.Recover, recovers.Count > 0, false);
        panel.SetSelectBtnState(FSelectType.Runaway, mode == BattleMode.FieldMonster || mode == BattleMode.GodMonster, false);
        panel.SetSelectBtnState(FSelectType.Elves, left.pokemons.Exists(p => p != leftActive && !p.deaded), false);
        panel.SetSelectBtnState(FSelectType.Fight, true, true);
    }

    private const string BallType = "Ball";
    private const string RecoverType = "Recover";

    private static bool IsItemType(int itemId, string type)
    {
        Item item = ItemMgr.Instance.GetItem(itemId);
        return item != null && item.database.type == type;
    }

    private void Choose(BattleAction action)
    {
        if (!waitingChoice)
        {
            return;
        }
        choice = action;
        waitingChoice = false;
    }

    private void OnClickElves(int index)
    {
        // Ignores clicks outside the choosing phase, indexes past the party, the active pokemon
        // itself and fainted pokemon.
        if (!waitingChoice || index >= left.pokemons.Count)
        {
            return;
        }
        BattlePkm pkm = left.pokemons[index];
        if (pkm == leftActive || pkm.deaded)
        {
            return;
        }
        panel.ShowSelectPanel(false);
        Choose(new BattleAction() { mainAction = MainAction.Switch, pkmIndex = index });
    }

    private IEnumerator DoAction(BattleAction action, BattlePkm user)
    {
        switch (action.mainAction)
        {
            case MainAction.Skill:
                yield return UseSkill(action, user);
                break;
            case MainAction.Catch:
                yield return Catch(action);
                break;
            case MainAction.Recover:
                yield return Recover(action, user);
                break;
            case MainAction.Switch:
                yield return Switch(action);
                break;
            case MainAction.Runaway:
                yield return Runaway();
                break;
        }
    }

    private IEnumerator UseSkill(BattleAction action, BattlePkm user)
    {
        // The target pair's left flag picks the active pokemon of that side at the moment the
        // action runs, which matters after a switch earlier in the turn.
        BattlePkm target = action.target.left ? leftActive : rightActive;
        SkillDataInDB sk = SkillDataMgr.Instance.GetData(action.skillId);
        SkillData own = user.skills.Find(s => s.hashId == action.skillId);
        // Spends one use of the skill when it still has uses. An enemy skill not found in the
        // user's list spends nothing.
        if (own != null && own.times > 0)
        {
            own.times--;
        }
        yield return Log(Format("battle_use", user.pkmName, sk.GetName()));
        yield return Await(cb => user.controller.PlayAtkAnim(target.controller, cb));
        // Buff skills deal no damage. They only shift ranks for the user and the target, and a
        // skill with no rank entry changes nothing.
        if (sk.damageType == DamageType.Buff)
        {
            SkillRanks sr = BattleDataMgr.Instance.GetSkillRanks(action.skillId);
            if (sr != null)
            {
                yield return ChangeRanks(user, sr.self);
                yield return ChangeRanks(target, sr.target);
            }
        }
        else
        {
            action.CaculateSkill(user, target);
            // Only the first target's first damage entry is used.
            SkillDmg dmg = action.dmgTargets[0].skDmgs[0];
            // A hit on the pokemon protected this turn is turned into a miss while the miss flag
            // is set.
            if (SkillMissHitDeal.Instance.isHitMiss && protectedPkm == target)
            {
                dmg.missed = true;
            }
            if (dmg.missed)
            {
                yield return Log(Format("battle_miss", user.pkmName));
            }
            else
            {
                yield return PlayHit(sk, action, target, dmg);
                if (dmg.critical)
                {
                    yield return Log(Localization.Get("battle_critical"));
                }
                if (dmg.typeScale > 1f)
                {
                    yield return Log(Localization.Get("battle_super"));
                }
                else if (dmg.typeScale < 1f)
                {
                    yield return Log(Localization.Get("battle_weak"));
                }
                // Fainting is checked only after a hit, so the faint animation and message follow
                // the damage messages.
                if (target.deaded)
                {
                    yield return Await(cb => target.ApplyDead(cb));
                    yield return Log(Format("battle_faint", target.pkmName));
                }
            }
        }
        // Runs after every skill, including misses and buffs.
        SkillMissHitDeal.Instance.HitMissDeal(action.skillId, user);
        // Protection lasts until EndTurn clears protectedPkm.
        if (action.skillId == 1271)
        {
            protectedPkm = user;
            yield return Log(Format("battle_protect", user.pkmName));
        }
    }

    private IEnumerator PlayHit(SkillDataInDB sk, BattleAction action, BattlePkm target, SkillDmg dmg)
    {
        SkillFxAnim fx = null;
        // The effect prefab is loaded before it is played. Without one, damage is applied straight
        // away with no animation.
        if (sk.HasFx())
        {
            BattleBuffMgr mgr = MonoSingleton<BattleBuffMgr>.Instance;
            yield return Await(cb => mgr.Load(sk.fxName, cb));
            fx = mgr.GetSkillFxAnim(sk.fxName);
        }
        if (fx != null)
        {
            yield return Await(cb => fx
                .SetMaxHitTimes(1)
                .SetOnHitTarget(() => target.ApplyDamage(dmg))
                .SetOnFinished(cb)
                .SetInfo(action.GetSkillFxInfo())
                .Play());
        }
        else
        {
            target.ApplyDamage(dmg);
        }
        // Waits until the HP bar has finished moving, so the messages after it follow the visible
        // change.
        while (target.playingHPBarAnim)
        {
            yield return null;
        }
    }

    private IEnumerator ChangeRanks(BattlePkm pkm, ModifyRanks delta)
    {
        int[] signs = delta.GetAbnAnims();
        // Any lowered stat makes the whole change show as a drop. Signs 1 and -1 play the down
        // mask and the rank-down message. When all signs are zero, nothing is applied.
        bool down = Array.Exists(signs, s => s < 0);
        if (!down && !Array.Exists(signs, s => s > 0))
        {
            yield break;
        }
        pkm.AddRanks(delta);
        yield return Await(cb => pkm.controller.PlayMask(down ? MaskUVDir.Bottom : MaskUVDir.Top, down ? SkillMaskType.AbilityDown : SkillMaskType.Default, cb));
        yield return Log(Format(down ? "battle_rank_down" : "battle_rank_up", pkm.pkmName));
    }

    private IEnumerator Catch(BattleAction action)
    {
        GameData gd = DataManager.I.currData;
        BattlePkm target = rightActive;
        Item ball = ItemMgr.Instance.GetItem(action.itemId);
        // The ball is used up before the roll, so a failed throw still costs it.
        gd.UpdateItemAmount(action.itemId, -1);
        panel.currEBallTex = Resources.Load<Texture>(ball.database.icon);
        yield return Log(Format("battle_throw", ball.GetName()));
        float odds = BattleDataMgr.Instance.GetCatchOdds(ball.database.param, target.GetHealthRate());
        // Only field battles can succeed. With odds of 0.3, about three throws in ten work.
        bool success = mode == BattleMode.FieldMonster && UnityEngine.Random.value < odds;
        yield return Await(cb => target.ApplyCaptured(success, cb));
        if (!success)
        {
            yield return Log(Format("battle_broke", target.pkmName));
            yield break;
        }
        PokemonData caught = target.data;
        // Turns battle health back into save hp. With health 45.2 and statScale 2, ceil(22.6)
        // gives 23, which is then clamped between 0 and the maximum health.
        caught.hp = Mathf.Clamp(Mathf.CeilToInt(target.health / target.statScale), 0, caught.GetAbility().health);
        caught.SetSkillEquipedPP(target.skills);
        gd.CapturePokemon(caught);
        // Ends the turn loop. The caught pokemon is already in the save when the tip panel opens.
        outcome = Outcome.Caught;
        yield return Log(Format("battle_caught", target.pkmName));
        yield return Await(cb => GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData, go =>
        {
            go.GetComponent<UICapturedTip>().Open(CapturedTitle.CapANewPkm, caught, cb, false);
        }));
    }

    private IEnumerator Recover(BattleAction action, BattlePkm user)
    {
        Item item = ItemMgr.Instance.GetItem(action.itemId);
        DataManager.I.currData.UpdateItemAmount(action.itemId, -1);
        // Both values are rounded up, so the message shows the change on the HP bar. Going from 30
        // to 50 logs 20.
        int before = Mathf.CeilToInt(user.health);
        user.ChangeHealth((int)item.database.param);
        while (user.playingHPBarAnim)
        {
            yield return null;
        }
        yield return Log(Format("battle_recover", user.pkmName, Mathf.CeilToInt(user.health) - before));
    }

    private IEnumerator Switch(BattleAction action)
    {
        BattlePkm next = left.pokemons[action.pkmIndex];
        yield return Log(Format("battle_back", leftActive.pkmName));
        yield return Await(cb => leftActive.ApplyLeaveRoom(cb));
        // Ranks are reset when the pokemon leaves, so a later return starts from neutral.
        leftActive.ranks = new ModifyRanks();
        leftActive = next;
        yield return Enter(next);
    }

    private IEnumerator Runaway()
    {
        isEscape = true;
        yield return Await(cb => leftActive.controller.PlayRunAway(true, cb));
        yield return Log(Localization.Get("battle_escape"));
        // Set after the run animation and message, so the escape plays out before the loop ends.
        outcome = Outcome.Escape;
    }

    private void EndTurn()
    {
        // Clears this turn's miss flag and protection. A pokemon that cannot act is freed once
        // turns passes dontMoveTurn. With dontMoveTurn 3, it acts again after turn 4.
        SkillMissHitDeal deal = SkillMissHitDeal.Instance;
        deal.isHitMiss = false;
        protectedPkm = null;
        foreach (BattlePkm pkm in new BattlePkm[] { leftActive, rightActive })
        {
            if (!pkm.actionAble && turns > deal.dontMoveTurn)
            {
                pkm.actionAble = true;
                deal.isMove = false;
            }
        }
    }

    private IEnumerator ReplaceFainted()
    {
        // The enemy side is checked first, and running out there returns Win before the player
        // side is checked. When both last pokemon faint in the same turn, the result is therefore
        // a Win.
        if (rightActive.deaded || rightActive.captured)
        {
            BattlePkm next = right.NextAlive();
            if (next == null)
            {
                outcome = Outcome.Win;
                yield break;
            }
            rightActive = next;
            yield return Enter(next);
        }
        if (leftActive.deaded)
        {
            BattlePkm next = left.NextAlive();
            if (next == null)
            {
                outcome = Outcome.Lose;
                yield break;
            }
            leftActive = next;
            yield return Enter(next);
        }
    }

    private IEnumerator Finish(Action<BattleResult> end)
    {
        BattleResult result = new BattleResult();
        result.leftWinner = outcome == Outcome.Win || outcome == Outcome.Caught;
        panel.ShowSelectPanel(false);
        foreach (BattlePkm pkm in left.pokemons)
        {
            // Whatever the outcome, every party pokemon's health and skill PP are written back to
            // the save, using the same conversion as a capture.
            pkm.data.hp = Mathf.Clamp(Mathf.CeilToInt(pkm.health / pkm.statScale), 0, pkm.data.GetAbility().health);
            pkm.data.SetSkillEquipedPP(pkm.skills);
        }
        if (outcome == Outcome.Win)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.BattleOtherSoundPlay(BattleSound.BattleSucess);
            yield return Log(Localization.Get("battle_win"));
            // Exp and drops are written into the result before the win panel reads
            // result.baseInfo.
            GainExp(result);
            GainDrops(result);
            // Waits until the panel calls finishShowResult.
            yield return Await(cb =>
            {
                panel.finishShowResult = cb;
                panel.ShowWinPanel(result.baseInfo);
            });
            if (result.IsGetNewSkill())
            {
                yield return Await(cb => GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetSkill, go =>
                {
                    go.GetComponent<Panel_GetNewSkill>().Show(result.newSkInfo, () =>
                    {
                        GameUIControl.Instance.DeletePanel(go);
                        cb();
                    });
                }));
            }
        }
        else if (outcome == Outcome.Lose)
        {
            yield return Log(Localization.Get("battle_lose"));
        }

        // Resources are released only after the scene has been exited. battling is cleared before
        // end runs, so a new StartBattle called from end is not refused by the battling check.
        yield return Await(cb => FightManager.Instance.ExitFighting(cb));
        foreach (BattlePkm pkm in left.pokemons)
        {
            pkm.Release();
        }
        foreach (BattlePkm pkm in right.pokemons)
        {
            pkm.Release();
        }
        BattlePkm.Clear();
        MonoSingleton<BattleBuffMgr>.Instance.UnLoadPrefabs();
        panel = null;
        left = null;
        right = null;
        leftActive = null;
        rightActive = null;
        battling = false;
        if (end != null)
        {
            end(result);
        }
        // A lost field battle moves the player to the born point after the end callback.
        if (outcome == Outcome.Lose && mode == BattleMode.FieldMonster)
        {
            MapManager.Instance.ForceToBornPoint();
        }
    }

    private void GainExp(BattleResult result)
    {
        // Every enemy's exp and effort values are added up, and each party pokemon that entered
        // and did not faint gets the full sum. Two enemies worth 30 and 50 give 80 to each such
        // pokemon.
        int exp = 0;
        PokemonAbility effort = new PokemonAbility();
        foreach (BattlePkm enemy in right.pokemons)
        {
            exp += enemy.exp;
            effort.AddStruggling(enemy.struggling);
        }
        foreach (BattlePkm pkm in left.pokemons)
        {
            if (!pkm.entered || pkm.deaded)
            {
                continue;
            }
            PokemonData cur = pkm.data;
            UIInfo info = new UIInfo();
            info.pkmId = pkm.hashId;
            info.pokemonName = pkm.pkmName;
            info.iconName = pkm.icon;
            PokemonAbility oldEffort = cur.struggling.Clone();
            info.oldLevel = cur.lv;
            info.oldHealth = cur.hp;
            info.oldExp = cur.exp;
            info.expMaxOld = cur.GetExpNeed();

            cur.ApplyExpUp(exp);
            cur.struggling.AddStruggling(effort);
            List<SkillData> learned = cur.TryLearnNewSkill();
            if (learned.Count > 0)
            {
                result.newSkInfo.Add(new GetNewSkillUIInfo() { target = cur, skillLearned = learned });
            }

            // The gain shown is the effort values after the battle minus those saved before it.
            PokemonAbility up = cur.struggling.Clone();
            up.health -= oldEffort.health;
            up.attack -= oldEffort.attack;
            up.defence -= oldEffort.defence;
            up.specificAttack -= oldEffort.specificAttack;
            up.specificDefence -= oldEffort.specificDefence;
            up.speed -= oldEffort.speed;
            info.abilitiesUp = up;
            info.newLevel = cur.lv;
            info.newHealth = cur.hp;
            info.curExp = cur.GetExp();
            info.expMax = cur.GetExpNeed();
            result.baseInfo.Add(info);
        }
        result.CaculateExpInfos();
    }

    private void GainDrops(BattleResult result)
    {
        // Drops depend on the mode, and other modes give none.
        switch (mode)
        {
            case BattleMode.FieldMonster:
                BattlePMFallAward.GetPMAward(result, right.pokemons);
                BattlePMFallAward.PMFallAwards(result);
                break;
            case BattleMode.GodMonster:
                BattlePMFallAward.GetGodPMAward(result, right.pokemons);
                BattlePMFallAward.PMFallAwards(result);
                BattlePMFallAward.GodPMFallAwards(result, right.pokemons);
                break;
            case BattleMode.CopyBoss:
                DataManager.I.currData.SelfWin = true;
                BattlePMFallAward.CopyBossFallAwards(right.pokemons);
                break;
        }
    }

    private static string Format(string key, params object[] args)
    {
        return string.Format(Localization.Get(key), args);
    }

    private static IEnumerator Log(string text)
    {
        // Waits until BattleMsg reports that the message is done.
        return Await(cb => BattleMsg.Log(text, cb));
    }

    private static IEnumerator Await(Action<Action> start)
    {
        // The callback only sets done, and the loop polls it once per frame. If start calls back
        // at once, no frame is waited. If it never calls back, the battle waits forever.
        bool done = false;
        start(() => done = true);
        while (!done)
        {
            yield return null;
        }
    }
}
