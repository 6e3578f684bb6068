/// <summary>
/// An item of the item table, with what using it does.
/// </summary>
public class Item
{
    public ItemDataInDB database;

    public string GetName()
    {
        throw new System.NotImplementedException();
    }

    public string GetDesc()
    {
        throw new System.NotImplementedException();
    }

    public void ApplyUsingInLottery(int amount)
    {
        throw new System.NotImplementedException();
    }

    public void ApplyUsingInPanel()
    {
        throw new System.NotImplementedException();
    }
}
