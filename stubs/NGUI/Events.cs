// Stand-in for NGUI's click handling: NGUI's input sends the "OnClick" message to the clicked
// object; UIEventListener and UIButton turn it into their callbacks.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [System.NonSerialized] Callback callback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool oneShot;

    public void Execute()
    {
        if (callback != null) callback();
        else if (target != null && !string.IsNullOrEmpty(methodName)) target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null) continue;
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }

    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// This stub makes isEnabled a plain field; in NGUI it is a property that reads and sets
    /// whether the button's collider is enabled.
    /// </summary>
    public bool isEnabled = true;

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
