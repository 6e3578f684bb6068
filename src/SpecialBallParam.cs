/*
 * Serializable pair of a float key and a float param; param defaults to 1 when the data leaves it
 * unset.
 */
using System;
using UnityEngine;

/// <summary>
/// 根据索引index获取param
/// </summary>
[System.Serializable]
public class SpecialBallParam
{
    public float index;     
    public float param = 1f;
}
