/*
 * Persisted integer held as an ObscuredInt. It is read from ObscuredPrefs under its key at
 * construction, changed in memory, and written back only when Save is called after a change.
 * Changes can broadcast the configured event so listeners refresh. The WithoutBroadcast variants
 * and BroadCast let callers apply several changes and notify once.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class IntegerSave
{

    private ObscuredInt value;
    private bool isDirty;

    private string key;
    private EVENT eventType;

    public IntegerSave(string key, int defaultValue, EVENT eventType = EVENT.NONE)
    {
        this.key = key;
        this.eventType = eventType;
        value = ObscuredPrefs.GetInt(key, defaultValue);
        isDirty = false;
    }

    public int Value
    {
        get { return value; }
    }

    public bool IsDirty
    {
        get
        {
            return isDirty;
        }
    }

    /// <summary>
    /// Writes only if a setter has run since construction; otherwise the stored key keeps its
    /// existing value.
    /// </summary>
    public void Save()
    {
        if (isDirty)
        {
            ObscuredPrefs.SetInt(key, value);
        }
    }

    public void Add(int inc)
    {
        value += inc;
        isDirty = true;
        // EVENT.NONE, the constructor default, turns broadcasting off.
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

    public void AddWithoutBroadcast(int inc)
    {
        value += inc;
        isDirty = true;
    }

    public void BroadCast()
    {
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

    public void Set(int newValue)
    {
        value = newValue;
        isDirty = true;
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

    public void SetWithoutBroadcast(int newValue)
    {
        value = newValue;
        isDirty = true;
    }

}
