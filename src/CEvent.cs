/// <summary>
/// What a dispatcher hands to a listener: the event name and the value dispatched with it.
/// </summary>
public class CEvent
{
    public string type;
    public object data;

    public CEvent(string type, object data)
    {
        this.type = type;
        this.data = data;
    }
}
