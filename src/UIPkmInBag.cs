/// <summary>
/// Display record for one party creature: bag index, level, two attributes, HP fraction, icon, name
/// and team side.
/// </summary>
public class UIPkmInBag
{
    public int inBagIndex;
    public int level;
    public int attribute;
    public int attribute2;
    public float hpRate;
    public string pkmIcon;
    public string pkmName;
    
    public bool teamLeft;
}
