/*
 * Lazily created singleton holding battle state for special skill hit and miss handling.
 * HitMissDeal only acts on three skill ids. One records the actioner's health and sets isHitMiss.
 * The other two stop an actioner that could still act: they record the current turn and mark which
 * side was stopped. The two recovery methods restore a recoveryScale share of max health.
 */
using System;

public class SkillMissHitDeal
{
    static SkillMissHitDeal m_Instance;
    //不允许动0 0回合是预留给标志位的
    [NonSerialized]
    public int dontMoveTurn = 0;
    [NonSerialized]
    public int dontMoveTurn2 = 0;
    [NonSerialized]
    public bool isMove = false;
    [NonSerialized]
    public bool leftDontMove = false;
    [NonSerialized]
    public int skill = 0;
    [NonSerialized]
    public int currentHurtHP = 0;
    [NonSerialized]
    public bool isHitMiss = false;

    [NonSerialized]

    public int skillUseNum;

    [NonSerialized]
    public bool isWaitToRecover;

    [NonSerialized]
    public float recoveryScale;
    public SkillMissHitDeal()
    {

    }
    public static SkillMissHitDeal Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new SkillMissHitDeal();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// dontMoveTurn2, leftDontMove and skill are left as they are.
    /// </summary>
    public void DataReset()
    {
        dontMoveTurn = 0;
        isMove = false;
        currentHurtHP = 0;
        isHitMiss = false;
        skillUseNum = 0;
        isWaitToRecover = false;
        recoveryScale = 0;
    }

    /// <summary>
    /// Both parameters have defaults, but the three handled ids read lastSkillActioner, so it must
    /// be non-null for them. Any other id does nothing.
    /// </summary>
    public void HitMissDeal(int skillID = 0, BattlePkm lastSkillActioner = null)
    {
        switch (skillID)
        {
            case 1271:
                currentHurtHP = (int)lastSkillActioner.health;
                isHitMiss = true;
                break;
            case 1269:
            case 1277:
                if (lastSkillActioner.actionAble == true)
                {
                    // Saves the turn from BattleMgr at which the actioner was stopped.
                    dontMoveTurn = BattleMgr.Instance.turns;
                    lastSkillActioner.actionAble = false;
                    isMove = true;
                    // A right-team actioner records the skill id; a left-team actioner sets
                    // leftDontMove instead.
                    if (!lastSkillActioner.teamLeft)
                    {
                        skill = skillID;
                    }
                    if (lastSkillActioner.teamLeft)
                    {
                        leftDontMove = true;
                    }
                    //不允许动
                }
                break;
            default:
                break;
        }
    }

    public void RecoverHP(BattlePkm target)
    {
        // Acts only on a living target whose health does not exceed its maximum. The amount is
        // truncated, for example max 200 at scale 0.25 gives 50.
        if (target.health > 0 && target.health <= target.maxHealth)
        {
            target.ChangeHealth((int)(target.maxHealth * recoveryScale));
        }
    }
    public void LRecoverHP(LBattlePkm target)
    {
        if (target.health > 0 && target.health <= target.maxHealth)
        {
            // Passes the same truncated amount to SetHealth and then clears both invincibility and
            // skilllapse.
            target.SetHealth((int)(target.maxHealth * recoveryScale));
            target.invincibility = false;
            target.skilllapse = false;
        }
    }
}
