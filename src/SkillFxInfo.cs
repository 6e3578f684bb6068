/*
 * Holds the user and the damage, buff and abnormal target lists for one skill effect. They are set
 * only in the constructor. The lists are stored by reference, so Release empties the very lists
 * the caller passed in before dropping them. Null lists are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillFxInfo
{
    public SkillFxInfo(LeftPairTarget user, List<LeftPairTarget> dmgTargets, List<LeftPairTarget> bufTargets, List<LeftPairTarget> abnTargets)
    {
        this.user = user;
        this.dmgTargets = dmgTargets;
        this.bufTargets = bufTargets;
        this.abnTargets = abnTargets;
    }

    public LeftPairTarget user { get; private set; }
    public List<LeftPairTarget> dmgTargets { get; private set; }
    public List<LeftPairTarget> bufTargets { get; private set; }
    public List<LeftPairTarget> abnTargets { get; private set; }

    public void Release()
    {
        user = null;
        if (dmgTargets != null)
        {
            dmgTargets.Clear();
            dmgTargets = null;
        }
        if (bufTargets != null)
        {
            bufTargets.Clear();
            bufTargets = null;
        }
        if (abnTargets != null)
        {
            abnTargets.Clear();
            abnTargets = null;
        }
    }
}
