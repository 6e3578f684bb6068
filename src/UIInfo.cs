/*
 * Display data for one creature on a battle result screen: level, experience and health before and
 * after, bonus flags, experience entries and ability gains. ExpUped is true on a level up or any
 * experience increase.
 */
using System.Collections.Generic;

public class UIInfo
{
    public int pkmId;
    public string iconName;
    public string pokemonName;
    //等级
    public int oldLevel;
    public int newLevel;
    //经验
    public int oldExp;
    public int expMaxOld;
    public int curExp;
    public int expMax;
    //血量
    public int oldHealth;
    public int newHealth;

    public bool doubleAbilitiesUp;
    public bool doubleExpUp;
    public bool isMaxStruggling;
    
    public List<ExpInfo> expInfos = new List<ExpInfo>();
    public PokemonAbility abilitiesUp = new PokemonAbility();

    public bool ExpUped()
    {
        return LevelUped() ? true : oldExp < curExp;
    }

    public bool LevelUped()
    {
        return newLevel > oldLevel;
    }

    public float ExpRate()
    {
        // This is float division: 30 of 120 gives 0.25. If expMax is 0, the result is Infinity, or
        // NaN when curExp is also 0.
        return 1f * curExp / expMax;
    }
}
