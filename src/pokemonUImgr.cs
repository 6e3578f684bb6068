using UnityEngine;

/// <summary>
/// The pokemon-composition panel: the pokemon picked to pair (pairPoke) and the odds, gold and
/// stones loopscript worked out for its level.
/// </summary>
public class pokemonUImgr : MonoBehaviour
{
    public static PokemonData pairPoke;

    [SerializeField]
    private UILabel labProbability;
    [SerializeField]
    private UILabel labGold;
    [SerializeField]
    private UILabel labStone;

    public void EnableProbabilty()
    {
        labProbability.text = loopscript.UpComGaiLv + "%";
        labGold.text = loopscript.GoldConsume.ToString();
        labStone.text = loopscript.UpupComStoneCount.ToString();
    }
}
