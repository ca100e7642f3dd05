/*
 * Persisted string held as an ObscuredString. It is read from ObscuredPrefs under its key at
 * construction and replaced in memory by Set, which broadcasts the configured event unless it is
 * EVENT.NONE. Save writes it back only after a Set.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StringSave
{

    private ObscuredString value;
    private bool isDirty;

    private string key;
    private EVENT eventType;

    public StringSave(string key, string defaultValue, EVENT eventType = EVENT.NONE)
    {
        this.key = key;
        this.eventType = eventType;
        value = ObscuredPrefs.GetString(key, defaultValue);
        isDirty = false;
    }

    public string Value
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
    /// Writes only when Set has run since construction; otherwise the stored key keeps its existing
    /// value.
    /// </summary>
    public void Save()
    {
        if (isDirty)
        {
            ObscuredPrefs.SetString(key, value);
        }
    }

    public void Set(string newValue)
    {
        value = newValue;
        isDirty = true;
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

}
