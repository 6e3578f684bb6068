using UnityEngine;

/// <summary>
/// A pokemon in a LAN battle.
/// </summary>
public class LBattlePkm
{
    public int health;
    public int maxHealth;
    public bool invincibility;
    public bool skilllapse;

    public void SetHealth(int value)
    {
        health = Mathf.Clamp(value, 0, maxHealth);
    }
}
