using System;
using System.Collections.Generic;

/// <summary>
/// How well a skill of one attribute hits each attribute (scales indexed like AttIconName.names).
/// </summary>
[Serializable]
public class AttributeScale
{
    public int attack;
    public List<float> scales = new List<float>();
}
