/*
 * Serializable float triple keyed by index, with whether defaulting to 1 and values to 2.
 */
using System;

[Serializable]
public class TrunsPairValues
{
    public float index;     // 道具品质/技能ID
    public float whether = 1f;        // 是否
    public float values = 2f;
}
