/// <summary>
/// Display record for a creature on the field, holding absolute hp and maxHp rather than a rate.
/// </summary>
public class UIPkmNotInBag
{
    public int level;
    public int attribute;
    public int attribute2;
    public int hp;
    public int maxHp;
    public string pkmIcon;
    public string pkmName;
    public bool teamLeft;
}
