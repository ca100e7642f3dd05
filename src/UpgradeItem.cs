/*
 * Tracks one purchasable upgrade. Its level is loaded from ObscuredPrefs under its key when the
 * object is built, raised by Upgrade up to maxLevel, and written back by Save only when it has
 * changed. The level indexes both the value and price tables, and the player's rank decides
 * whether the upgrade is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

using CodeStage.AntiCheat.ObscuredTypes;

public class UpgradeItem
{
    public int category;
    public string key;
    int imageIndex;
    float[] values;
    float[] prices;
    public int currLevel;
    bool isDirty;
    int unlockRank;
    string textKey;

    public int maxLevel;

    public UpgradeItem(int category, string key, int imageIndex, int unlockRank, string textKey, float[] values, float[] prices)
    {
        this.category = category;
        this.key = key;
        this.imageIndex = imageIndex;
        this.values = values;
        this.prices = prices;
        // Each price buys one level, so levels run from 0 to prices.Length. For example, 3 prices
        // allow levels 0 to 3, and values then needs 4 entries for GetCurrentValue to work at the
        // top level.
        maxLevel = prices.Length;
        this.unlockRank = unlockRank;
        this.textKey = textKey;

        currLevel = ObscuredPrefs.GetInt(key, 0);
        isDirty = false;
    }

    public int UnlockLevel { get { return unlockRank; } }

    public void Upgrade()
    {
        if (currLevel < maxLevel)
        {
            currLevel++;
            isDirty = true;
        }
    }

    public float GetCurrentValue()
    {
        return values[currLevel];
    }

    public float GetValueAtLevel(int level)
    {
        return values[level];
    }

    public Sprite GetImage()
    {
        return ResourcesManager.Instance.GetUpgradeSprite(imageIndex);
    }

    public float GetCurrentPrice()
    {
        // At max level there is no next price, so 0 is returned, and GetCurrentPriceStr shows the
        // Max label instead.
        if (currLevel < maxLevel)
        {
            return prices[currLevel];
        }
        return 0;
    }

    public string GetCurrentPriceStr()
    {
        if (currLevel < maxLevel)
        {
            return Util.GetFormattedMoney(prices[currLevel]);
        }
        else
        {
            return LocalizationManager.GetTranslation("Button.Max");
        }
    }

    public void Save()
    {
        if (isDirty)
        {
            ObscuredPrefs.SetInt(key, currLevel);
        }
    }

    public bool IsUnlocked()
    {
        return PlayerData.Instance.Rank.Value >= unlockRank;
    }

    public string GetTitle()
    {
        return LocalizationManager.GetTranslation(textKey + ".Title");
    }

    public string GetDesc()
    {
        if (IsUnlocked())
        {
            return LocalizationManager.GetTranslation(textKey + ".Desc");
        }
        else
        {
            // A locked upgrade shows the unlock text filled in with the translated name of its
            // required rank.
            return string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + unlockRank));
        }
    }
}
