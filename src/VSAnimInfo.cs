/*
 * Player names and ball arrays for both sides of a versus animation. GetTextureAssetNames lists
 * the right player before the left.
 */
using System.Collections.Generic;

public class VSAnimInfo
{
    public string leftPlayer;
    public string rightPlayer;
    public int[] leftPokemonBall;
    public int[] rightPokemonBall;
    public string leftName;
    public string rightName;
    
    public List<string> GetTextureAssetNames()
    {
        return new List<string>{ rightPlayer, leftPlayer };
    }
}
