/*
 * Routes events through a static list of EventNode objects, one for each distinct type key, with
 * keys compared by Equals. Adding or removing a listener finds the matching node and creates it if
 * none exists. TriggerEvent wraps the extra arguments in InfoEventArgs and calls only the first
 * matching node, doing nothing when no node matches.
 */
using System.Collections.Generic;

public class EventManager
{
    private static List<EventNode> nodeList = new List<EventNode>();
    public static void AddEventListener(object type, System.EventHandler<InfoEventArgs> listener)
    {
        var node = GetEventNode(type);
        node.handler += listener;
    }

    public static void RemoveEventListener(object type, System.EventHandler<InfoEventArgs> listener)
    {
        var node = GetEventNode(type);
        node.handler -= listener;
    }

    public static void TriggerEvent(object type, object sender,params object[] datas)
    {
        foreach (var node in nodeList)
        {
            if(node.eventType.Equals(type))
            {
                node.HandleEvent(sender, new InfoEventArgs(datas));
                break;
            }
        }
    }

    private static EventNode GetEventNode(object type)
    {
        foreach (var node in nodeList)
        {
            if(node.eventType.Equals(type))
            {
                return node;
            }
        }
        var newNode = new EventNode(type);
        nodeList.Add(newNode);
        return newNode;
    }
}
