using System;

/// <summary>
/// A pokemon's six stats (also used for effort values and stat gains).
/// </summary>
[Serializable]
public class PokemonAbility
{
    public int health;
    public int attack;
    public int defence;
    public int specificAttack;
    public int specificDefence;
    public int speed;

    public PokemonAbility Clone()
    {
        return (PokemonAbility)MemberwiseClone();
    }

    public void AddStruggling(PokemonAbility other)
    {
        health += other.health;
        attack += other.attack;
        defence += other.defence;
        specificAttack += other.specificAttack;
        specificDefence += other.specificDefence;
        speed += other.speed;
    }
}
