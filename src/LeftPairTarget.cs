/// <summary>
/// A place in a battle: which side (left is the player's) and which slot.
/// </summary>
public class LeftPairTarget
{
    public bool left;
    public int index;

    public LeftPairTarget(bool left, int index)
    {
        this.left = left;
        this.index = index;
    }
}
