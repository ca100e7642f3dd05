/*
 * Keeps four counts of remaining boost charges, read from and written back to a JSON object under
 * the keys xp, click, flap and defus. Load or the constructor fills the counts. The Change methods
 * move them while keeping them at zero or above, and the IsAvailable and description methods turn
 * them into checks and localized text. Save writes only positive counts, so a count of zero is
 * stored by leaving its key out.
 */
using UnityEngine;
using SimpleJSON;

public class PlayerBoosts
{
    /// <summary>
    /// Each count is the number of boost charges left; zero means the boost is off, and the Change
    /// methods never leave it negative.
    /// </summary>
    private int xpCount;
    private int clickerCount;
    private int flappyCount;
    private int defuseCount;

    /// <summary>
    /// A null node leaves every count at zero.
    /// </summary>
    public PlayerBoosts(JSONNode data)
    {
        if (data != null)
        {
            Load(data);
        }
    }

    /// <summary>
    /// A missing key leaves that count as it was, so calling Load on an existing object only
    /// overwrites the keys present in data.
    /// </summary>
    public void Load(JSONNode data)
    {
        if(data["xp"] != null)
        {
            xpCount = data["xp"].AsInt;
        }
        if (data["click"] != null)
        {
            clickerCount = data["click"].AsInt;
        }
        if (data["flap"] != null)
        {
            flappyCount = data["flap"].AsInt;
        }
        if (data["defus"] != null)
        {
            defuseCount = data["defus"].AsInt;
        }
    }

    /// <summary>
    /// Zero counts are left out; reading this back through Load gives zero for them, since the
    /// fields start at zero.
    /// </summary>
    public JSONNode Save()
    {
        JSONObject data = new JSONObject();
        if(xpCount > 0)
        {
            data.Add("xp", xpCount);
        }
        if(clickerCount > 0)
        {
            data.Add("click", clickerCount);
        }
        if(flappyCount > 0)
        {
            data.Add("flap", flappyCount);
        }
        if(defuseCount > 0)
        {
            data.Add("defus", defuseCount);
        }
        return data;
    }
    public bool IsAvailableXP()
    {
        return xpCount > 0;
    }
    public bool IsAvailableClicker()
    {
        return clickerCount > 0;
    }
    public bool IsAvailableFlappy()
    {
        return flappyCount > 0;
    }
    public bool IsAvailableDefuse()
    {
        return defuseCount > 0;
    }
    /// <summary>
    /// The sum is clamped at zero: with 1 charge left, ChangeXP(-3) leaves 0, not -2.
    /// </summary>
    public void ChangeXP(int delta)
    {
        xpCount += delta;
        if(xpCount < 0)
        {
            xpCount = 0;
        }
    }
    public int GetXPCount()
    {
        return xpCount;
    }
    public void ChangeClicker(int delta)
    {
        clickerCount += delta;
        if (clickerCount < 0)
        {
            clickerCount = 0;
        }
    }
    public void ChangeFlappy(int delta)
    {
        flappyCount += delta;
        if (flappyCount < 0)
        {
            flappyCount = 0;
        }
    }
    public void ChangeDefuse(int delta)
    {
        defuseCount += delta;
        if (defuseCount < 0)
        {
            defuseCount = 0;
        }
    }
    /// <summary>
    /// An active boost gives the translated text with the count filled into its placeholder plus a
    /// newline; an inactive one gives the shared inactive text without a newline.
    /// </summary>
    public string GetDescriptionTextXP()
    {
        if(xpCount > 0)
        {
            return string.Format(I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.XP"), xpCount) + "\n";
        }
        else
        {
            return I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Inactive");
        }
    }
    public string GetDescriptionTextClicker()
    {
        if (clickerCount > 0)
        {
            return string.Format(I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Clicker"), clickerCount) + "\n";
        }
        else
        {
            return I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Inactive");
        }
    }
    public string GetDescriptionTextFlappy()
    {
        if (flappyCount > 0)
        {
            return string.Format(I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Flappy"), flappyCount) + "\n";
        }
        else
        {
            return I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Inactive");
        }
    }
    public string GetDescriptionTextDefuse()
    {
        if (defuseCount > 0)
        {
            return string.Format(I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Defuse"), defuseCount) + "\n";
        }
        else
        {
            return I2.Loc.LocalizationManager.GetTranslation("LuckyWheel.Boost.Inactive");
        }
    }
}
