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

    public BoolSave(string key, bool defaultValue)
    {
        this.key = key;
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
    }

    /// <summary>
    /// Flips the value, as the settings switches do.
    /// </summary>
    public void Toggle()
    {
        Set(!Value);
    }

}
