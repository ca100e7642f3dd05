/*
 * Static event hub that maps each EVENT key to one Action, combining several handlers with
 * Delegate.Combine. Components call AddHandler when they start listening and RemoveHandler with
 * the same method when they stop. Broadcast runs every handler of an event in subscription order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Ивенты, события, можно добавлять как мы ходим
/// </summary>
public enum EVENT       
{
    BACK,
    POP_UP_OPENED,
    POP_UP_CLOSED,    
    XP,
    MONEY,
    BALANCE,
    FIREBASE_LOGGED,
    REWARDED_VIDEO_FINISHED,
    INVENTORY_ITEMS_LOADED,
    CHANGE_LANGUAGE,
    NONE,
    COINS,
    RANK,
    PROFILE_CHANGE,
    DAILY_CLAIM,
    CONNECTION_STATUS,
    INV_SKINS,
    PINUSE,
    TOGGLE_INVENTORY,
    BOT_INACTIVE,
    MARKET_BUY,
    CAT_RENAME
}

public static class EventManager 
{
    /// <summary>
    /// A key exists only while at least one handler is registered, because RemoveHandler drops keys
    /// whose delegate becomes empty.
    /// </summary>
    private static Dictionary<EVENT, Delegate> eventTable = new Dictionary<EVENT, Delegate>();
    public static void AddHandler(EVENT evnt, Action action)
    {
        // A handler already stored alone under this event is not added again. Inside a combined
        // delegate, the check only matches if the whole delegate equals this one.
        if (eventTable.ContainsKey(evnt) && eventTable[evnt].Equals(action))
            return;
        if (!eventTable.ContainsKey(evnt))
            eventTable[evnt] = action;
        else
            eventTable[evnt] = (Action)System.Delegate.Combine((Action)eventTable[evnt], action);
    }
    public static void Broadcast(EVENT evnt)
    {
        Delegate @delegate;
        if (eventTable.TryGetValue(evnt, out @delegate))
        {
            Action action = @delegate as Action;
            // An event with no handlers does nothing here; if one handler throws, the handlers
            // after it in the list do not run.
            if (action != null)
                action();
        }
    }
    public static void RemoveHandler(EVENT evnt, Action action)
    {
        if (!eventTable.ContainsKey(evnt))
            return;
        if (eventTable[evnt] != null)
            eventTable[evnt] = (Action)Delegate.Remove((Action)eventTable[evnt], action);
        if (eventTable[evnt] == null)
            eventTable.Remove(evnt);
    }
    public static void Log()
    {
        foreach (KeyValuePair<EVENT, Delegate> kvp in eventTable)
        {
            Debug.Log("EVENT " + kvp.Key.ToString() + " act " + kvp.Value.ToString());
        }
    }
}
