/// <summary>
/// Holds one event type key and its handler chain; HandleEvent calls every subscribed handler, or
/// nothing when none are subscribed.
/// </summary>
public class EventNode
{
    public event System.EventHandler<InfoEventArgs> handler;
    public object eventType
    {
        get;
        private set;
    }
    public EventNode(object type)
    {
        eventType = type;
    }
    public void HandleEvent(object sender, InfoEventArgs e)
    {
        if (handler != null)
        {
            handler(sender, e);
        }
    }
}
