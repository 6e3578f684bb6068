/*
 * Holds twelve icon name strings in one static array, read by position.
 */
using UnityEngine;

public class AttIconName
{
    public static string[] names = new string[] { "qb", "mu", "shui", "feng", "huo", "tu", "lei", "jixie", "gedou","guang","an","pt" };
}
