using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Float counterpart of IntegerSave, used for the money balance: it is loaded once at
/// construction and written only by Save after a change.
/// </summary>
public class FloatSave
{

    private ObscuredFloat value;
    private bool isDirty;

    private string key;
    private EVENT eventType;

    public FloatSave(string key, float defaultValue, EVENT eventType = EVENT.NONE)
    {
        this.key = key;
        this.eventType = eventType;
        value = ObscuredPrefs.GetFloat(key, defaultValue);
        isDirty = false;
    }

    public float Value
    {
        get { return value; }
    }

    public void Save()
    {
        // As in IntegerSave, the dirty flag stays set, so every later Save writes again.
        if (isDirty)
        {
            ObscuredPrefs.SetFloat(key, value);
        }
    }

    public void Add(float inc)
    {
        value += inc;
        isDirty = true;
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

    public void Set(float newValue)
    {
        value = newValue;
        isDirty = true;
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

}
