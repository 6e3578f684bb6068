public class FishingPole : Item
{
    public enum Enums
    {
        Shabby,
        Nice,
        Best,
    }
}
