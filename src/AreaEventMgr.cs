/*
 * Routes a change between game areas to registered handlers. Each entry pairs a predicate over the
 * from and to area numbers with a handler that receives the continuation callback. OnChange gives
 * that callback to the first handler whose predicate matches, or runs it directly when none
 * matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class AreaEventMgr
{
    static Dictionary<Func<int, int, bool>, Action<Action>> dictionary = new Dictionary<Func<int, int, bool>, Action<Action>>();

    public static void Add(Func<int, int, bool> hasEvent, Action<Action> handleEvent)
    {
        // Keys are the predicate delegates themselves, so registering an equal delegate twice
        // throws.
        dictionary.Add(hasEvent, handleEvent);
    }

    public static void OnChange(GameAreaType from, GameAreaType to, Action toCallback)
    {
        foreach (var item in dictionary)
        {
            if (item.Key((int)from, (int)to))
            {
                // The matching handler takes ownership of toCallback and the search stops, so the
                // callback is neither run here nor passed to a second handler.
                item.Value(toCallback);
                return;
            }
        }
        if (toCallback != null)
        {
            toCallback();
        }
    }

    public static bool HasEvent(int from, int to, List<int> fromAreas, List<int> toAreas)
    {
        // Matches only a crossing out of fromAreas into toAreas. With fromAreas {1,2} and toAreas
        // {3}, 1→3 is true and 1→2 fails because 2 is not in toAreas. An area listed in both lists
        // never matches.
        if (!fromAreas.Contains(from)) return false;
        if (!toAreas.Contains(to)) return false;
        if (fromAreas.Contains(to)) return false;
        if (toAreas.Contains(from)) return false;
        return true;
    }
}
