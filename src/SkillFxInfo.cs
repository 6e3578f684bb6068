using System.Collections.Generic;
using UnityEngine;

public class SkillFxInfo
{
    public SkillFxInfo(LeftPairTarget u, List<LeftPairTarget> d, List<LeftPairTarget> b, List<LeftPairTarget> a)
    {
        user = u;
        dmgTargets = d;
        bufTargets = b;
        abnTargets = a;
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
