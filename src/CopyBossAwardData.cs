using System;
using System.Collections.Generic;

/// <summary>
/// A copy boss's awards: ids, chances (percent), counts, icons and names.
/// </summary>
[Serializable]
public class CopyBossAwardData
{
    public List<int> awardIdList = new List<int>();
    /// <summary>
    /// Chances are in percent, so 25 means one in four.
    /// </summary>
    public List<int> awardGailvList = new List<int>();
    public List<int> awardCountList = new List<int>();
    public List<string> awardIconList = new List<string>();
    public List<string> awardNameList = new List<string>();
    public List<int> addAwardIdList = new List<int>();
}
