/*
 * Singleton that holds sprite arrays assigned in the Inspector and hands them out by index or
 * flag. Most getters read one array slot chosen from their arguments, so the Inspector order of
 * each array defines what every index means, and an index outside an array throws. The rarity
 * getters fold rarities 7 and 8 into slot 6. The avatar getters pick random slots from separate
 * male and female ranges of each array.
 */
using UnityEngine;

public class ResourcesManager : Singleton<ResourcesManager>
{
    [SerializeField]
    private Sprite[] sprBigButtons, sprWeaponRarity, sprWeaponRarityBot;
    [SerializeField]
    private Sprite sprLock, sprStatrak;
    [SerializeField]
    private Sprite[] sprUpgrades, sprQuestFeature, sprGamblingIcons, sprSettingsIcons;
    [SerializeField]
    private Sprite[] sprPins, sprMenuButtonsStandard, sprMenuButtonsSelected;
    [SerializeField]
    private Sprite[] sprBaseButtons, sprCasinoButtonBg, sprCasinoImagesNormal, sprCasinoImagesSelected;
    [SerializeField]
    private Sprite sprVideoBtn;
    [SerializeField]
    private Sprite[] sprQuestBgEffects, sprCardsBigBg, sprCountCaseOpen, sprToggleButton, sprItemHighlights, sprRoutetteBtns, sprRoulettePopup;
    [SerializeField]
    private Sprite[] sprDailyGifts;
    [Header ("Avatars")]
    [SerializeField]
    private Sprite[] sprHeads, sprLips, sprGlasses, sprHairs, sprTorso;
    [SerializeField]
    private Sprite[] sprShopItems;

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return false;
        }
    }
    public Color GetBaseButtonColor(bool enabled)
    {
        if (enabled)
        {
            return Util.COLOR_BUTTON_GREEN;
        }
        else
        {
            return Util.COLOR_BUTTON_RED;
        }
    }
    public Sprite GetUpgradeSprite(int idx)
    {
        return sprUpgrades[idx];
    }
    public Sprite GetPinSprite(int id)
    {
        // Pin ids are 1-based, so id 1 reads sprPins[0] and id 0 is out of range.
        return sprPins[id - 1];
    }
    public Sprite GetStatrakSpr()
    {
        return sprStatrak;
    }
    public Sprite GetShopItemImg(int idx)
    {
        return sprShopItems[idx];
    }
    public Sprite GetSettingsIcon(bool enabled)
    {
        return sprSettingsIcons[enabled ? 0 : 1];
    }
    public Sprite GetGamblingSpr(int index)
    {
        return sprGamblingIcons[index];
    }
    public Sprite GetInventorySprite(int index)
    {
        return null;
    }
    /// <summary>
    /// Unlocked with money gives slot 3, unlocked without money gives slot 2, and locked gives slot
    /// 1 whatever the money; slot 0 is never returned here but is reachable through
    /// GetMarketSprite.
    /// </summary>
    public Sprite GetUpgradeBtnSprite(bool unlocked, bool hasMoney)
    {
        if (unlocked && hasMoney)
        {
            return sprBigButtons[3];
        }
        else if (unlocked && !hasMoney)
        {
            return sprBigButtons[2];
        }
        else
        {
            return sprBigButtons[1];
        }
    }
    public Sprite GetMarketSprite(int index)
    {
        return sprBigButtons[index];
    }
    public Sprite GetControlsSprite(bool active)
    {
        // Active maps to slot 0, while GetToggleButton maps selected to slot 1, so the two methods
        // read the same array in opposite orders.
        if (active)
        {
            return sprToggleButton[0];
        }
        else
        {
            return sprToggleButton[1];
        }
    }
    public Sprite GetRaritySprite(int rarity)
    {
        // Rarities 7 and 8 share slot 6, and every other value indexes directly, so rarity 6 also
        // reads slot 6 and values above 8 read beyond it. GetRaritySpriteBottom and GetCardBigBg
        // follow the same mapping.
        if (rarity == 8 || rarity == 7)
        {
            return sprWeaponRarity[6];
        }
        else
        {
            return sprWeaponRarity[rarity];
        }
    }
    public Sprite GetRaritySpriteBottom(int rarity)
    {
        if (rarity == 8 || rarity == 7)
        {
            return sprWeaponRarityBot[6];
        }
        else
        {
            return sprWeaponRarityBot[rarity];
        }
    }
    public Sprite GetLockSprite()
    {
        return sprLock;
    }
    public Sprite GetQuestFeatureIcon(int idx)
    {
        return sprQuestFeature[idx];
    }
    public Sprite GetWheelRewardSprite(LuckyWheel.Type type, GamesItem.Type gameId = GamesItem.Type.Clicker)
    {
        switch (type)
        {
            case LuckyWheel.Type.Money:
                return null;
            case LuckyWheel.Type.XPBoost:
                return null;
            case LuckyWheel.Type.GameBoost:
                switch (gameId)
                {
                    case GamesItem.Type.Clicker:
                        return null;
                    case GamesItem.Type.Flappy:
                        return null;
                    case GamesItem.Type.Defuse:
                        return null;
                    default:
                        break;
                }
                break;
        }
        return null;
    }
    public Sprite GetFeatureSprite(int index)
    {
        // Indices 0 to 2 go to GetWheelRewardSprite with GameBoost and one game each, 3 and 4 go
        // to GetInventorySprite, 5 to 7 read selected menu sprites 14 to 16, and 8 and 9 read
        // quest icons. Index 10 returns the same sprite as index 6, and any other index returns
        // null.
        switch (index)
        {
            case 0:
                return GetWheelRewardSprite(LuckyWheel.Type.GameBoost, GamesItem.Type.Clicker);
            case 1:
                return GetWheelRewardSprite(LuckyWheel.Type.GameBoost, GamesItem.Type.Flappy);
            case 2:
                return GetWheelRewardSprite(LuckyWheel.Type.GameBoost, GamesItem.Type.Defuse);
            case 3:
                return GetInventorySprite(1);
            case 4:
                return GetInventorySprite(2);
            case 5:
                return sprMenuButtonsSelected[14];
            case 6:
                return sprMenuButtonsSelected[15];
            case 7:
                return sprMenuButtonsSelected[16];
            case 8:
                return GetQuestFeatureIcon(0);
            case 9:
                return GetQuestFeatureIcon(1);
            case 10:
                return sprMenuButtonsSelected[15];
            default:
                return null;
        }
    }
    public Sprite GetMenuButtonSprite(bool selected, ScreenManager.ScreenType type)
    {
        if (selected)
        {
            // The enum's integer value is the index, so both menu arrays must follow the
            // ScreenType order.
            return sprMenuButtonsSelected[(int)type];
        }
        else
        {
            return sprMenuButtonsStandard[(int)type];
        }
    }
    public Sprite GetBaseButtonSprite(bool enabled)
    {
        // Enabled reads slot 0 (the same sprite as GetBaseButtonGreen) and disabled reads slot 1
        // (the same as GetBaseButtonRed); slot 2 is only reached through GetBaseButtonBlue.
        return sprBaseButtons[enabled ? 0 : 1];
    }
    public Sprite GetBaseButtonGreen()
    {
        return sprBaseButtons[0];
    }
    public Sprite GetBaseButtonRed()
    {
        return sprBaseButtons[1];
    }
    public Sprite GetBaseButtonBlue()
    {
        return sprBaseButtons[2];
    }
    public Sprite[] GetCasinoButtonSprites(int idx, bool selected)
    {
        // Returns a new two-element array: element 0 is the background (slot 1 when selected, slot
        // 0 otherwise) and element 1 is image idx from the selected or normal set.
        Sprite[] sprites = new Sprite[2];
        sprites[0] = sprCasinoButtonBg[selected ? 1 : 0];
        if (selected)
        {
            sprites[1] = sprCasinoImagesSelected[idx];
        }
        else
        {
            sprites[1] = sprCasinoImagesNormal[idx];
        }
        return sprites;
    }
    public Sprite GetVideoSprite()
    {
        return sprVideoBtn;
    }
    public Sprite GetQuestBgSpriteEffect(int idx)
    {
        return sprQuestBgEffects[idx];
    }
    public Sprite GetCardBigBg(int rarity)
    {
        if (rarity == 8 || rarity == 7)
        {
            return sprCardsBigBg[6];
        }
        else
        {
            return sprCardsBigBg[rarity];
        }
    }
    public Sprite GetCaseOpenCountSpr(bool enabled)
    {
        // Enabled reads slot 1 here, the reverse of GetSettingsIcon, where enabled reads slot 0.
        return sprCountCaseOpen[enabled ? 1 : 0];
    }
    public Sprite GetToggleButton(bool selected)
    {
        return selected ? sprToggleButton[1] : sprToggleButton[0];
    }
    public Sprite GetItemHighlightSprite(int idx)
    {
        return sprItemHighlights[idx];
    }
    public Sprite GetRouletteSprite(int idx)
    {
        return sprRoutetteBtns[idx];
    }
    public Sprite GetRoulettePopup(bool win)
    {
        return sprRoulettePopup[win ? 0 : 1];
    }
    public Sprite GetDailyGiftSprite(int idx)
    {
        return sprDailyGifts[idx];
    }
    public Sprite GetAvatarHead(bool female)
    {
        return sprHeads[female ? 1 : 0];
}
    public Sprite GetAvatarHairRandom(bool female)
    {
        // Random.Range with ints excludes the maximum, so female hair uses slots 3 to 5 and male
        // hair slots 0 to 2; the lips getter uses the same split, so both arrays need at least six
        // entries.
        return sprHairs[female ? Random.Range(3, 6) : Random.Range(0, 3)];
    }
    public Sprite GetAvatarLipsRandom(bool female)
    {
        return sprLips[female ? Random.Range(3, 6) : Random.Range(0, 3)];
    }
    public Sprite GetAvatarTorsoRandom(bool female)
    {
        // Torso uses slots 2 to 3 for female and 0 to 1 for male, so the array needs at least four
        // entries.
        return sprTorso[female ? Random.Range(2, 4) : Random.Range(0, 2)];
    }
    public Sprite GetAvatarGlassesRandom()
    {        
        // Glasses can be any slot, whatever the array's length.
        return sprGlasses[Random.Range(0, sprGlasses.Length)];
    }
    public Sprite GetAvatarHair(int idx)
    {
        return sprHairs[idx];
    }
    public Sprite GetAvatarLips(int idx)
    {
        return sprLips[idx];
    }
    public Sprite GetAvatarTorso(int idx)
    {
        return sprTorso[idx];
    }
    public Sprite GetAvatarGlasses(int idx)
    {
        return sprGlasses[idx];
    }
}
