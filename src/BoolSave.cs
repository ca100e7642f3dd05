using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Bool counterpart of IntegerSave: it is loaded once at construction and written only by Save
/// after a change.
/// </summary>
public class BoolSave
{

    private ObscuredBool value;
    private bool isDirty;

    private string key;
    private EVENT eventType;

    public BoolSave(string key, bool defaultValue, EVENT e = EVENT.NONE)
    {
        this.key = key;
        eventType = e;
        value = ObscuredPrefs.GetBool(key, defaultValue);
        isDirty = false;
    }

    public bool Value
    {
        get { return value; }
    }

    public void Save()
    {
        // As in IntegerSave, the dirty flag stays set, so every later Save writes again.
        if (isDirty)
        {
            ObscuredPrefs.SetBool(key, value);
        }
    }

    public void Set(bool val)
    {
        value = val;
        isDirty = true;
        if (eventType != EVENT.NONE)
        {
            EventManager.Broadcast(eventType);
        }
    }

    /// <summary>
    /// Flips the value, as the settings switches do.
    /// </summary>
    public void Toggle()
    {
        Set(!Value);
    }

}
