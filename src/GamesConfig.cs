using System.Collections.Generic;

/// <summary>
/// Game tables: the features and the rank (0 to 17) each opens at, the money games' unlock ranks,
/// sticker slots per weapon kind, the case-open limit, the jackpot and battle avatars, and the shop
/// catalogue.
/// </summary>
public static class GamesConfig
{
    /// <summary>
    /// Inventory category i opens with feature Category(i + 1); the first is always open. The bots'
    /// ranks are also the unlock ranks of the pu_botactive and pu_botinact upgrades.
    /// </summary>
    private static readonly GameFeature[] FEATURES = new GameFeature[]
    {
        new GameFeature(GameFeature.Type.Category1, 0, ScreenManager.ScreenType.Inventory, "Feature.Category1"),
        new GameFeature(GameFeature.Type.Category2, 1, ScreenManager.ScreenType.Inventory, "Feature.Category2"),
        new GameFeature(GameFeature.Type.QuestSlot2, 2, ScreenManager.ScreenType.Quests, "Feature.QuestSlot2"),
        new GameFeature(GameFeature.Type.Roulette, 2, ScreenManager.ScreenType.Gamblimg, "Feature.Roulette"),
        new GameFeature(GameFeature.Type.BotActive, 3, ScreenManager.ScreenType.Games, "Feature.BotActive"),
        new GameFeature(GameFeature.Type.TradeUp, 4, ScreenManager.ScreenType.Inventory, "Feature.TradeUp"),
        new GameFeature(GameFeature.Type.Category3, 4, ScreenManager.ScreenType.Inventory, "Feature.Category3"),
        new GameFeature(GameFeature.Type.QuestSlot3, 5, ScreenManager.ScreenType.Quests, "Feature.QuestSlot3"),
        new GameFeature(GameFeature.Type.Jackpot, 5, ScreenManager.ScreenType.Gamblimg, "Feature.Jackpot"),
        new GameFeature(GameFeature.Type.BotInactive, 6, ScreenManager.ScreenType.Games, "Feature.BotInactive"),
        new GameFeature(GameFeature.Type.Category4, 7, ScreenManager.ScreenType.Inventory, "Feature.Category4"),
        new GameFeature(GameFeature.Type.Crash, 8, ScreenManager.ScreenType.Gamblimg, "Feature.Crash"),
        new GameFeature(GameFeature.Type.Category5, 10, ScreenManager.ScreenType.Inventory, "Feature.Category5"),
        new GameFeature(GameFeature.Type.SkinJackpot, 11, ScreenManager.ScreenType.Gamblimg, "Feature.SkinJackpot"),
        new GameFeature(GameFeature.Type.CaseBattle, 13, ScreenManager.ScreenType.Gamblimg, "Feature.CaseBattle"),
    };

    /// <summary>
    /// Unlock rank of each money game, indexed by GamesItem.Type (Clicker, Flappy, Defuse).
    /// </summary>
    private static readonly int[] GAME_UNLOCK_LEVELS = new int[] { 0, 1, 3 };

    private const int MAX_CASE_OPENS = 10;

    private const int STICKER_SLOTS = 4;

    /// <summary>
    /// Slot 0 stands for the player; 1 to 9 are the bots met in the jackpot and the case battle.
    /// </summary>
    public static readonly AvatarData[] Avatars = new AvatarData[]
    {
        Avatar("PLAYER", false, 0, 0, -1, 0, 0, 0, 0, 0),
        Avatar("NOVA", false, 1, 1, 0, 1, 1, 1, 2, 1),
        Avatar("KIRA", true, 3, 3, -1, 2, 2, 2, 3, 0),
        Avatar("BLAZE", false, 2, 2, 1, 0, 3, 3, 1, 2),
        Avatar("LUNA", true, 4, 4, 2, 3, 4, 4, 0, 1),
        Avatar("RAVEN", false, 0, 1, 2, 1, 5, 5, 4, 3),
        Avatar("MIA", true, 5, 5, -1, 2, 1, 6, 5, 2),
        Avatar("DUKE", false, 1, 0, -1, 0, 6, 7, 6, 3),
        Avatar("ZOE", true, 3, 4, 0, 3, 7, 1, 7, 4),
        Avatar("SPIKE", false, 2, 2, 1, 1, 2, 0, 2, 0),
    };

    /// <summary>
    /// The shop catalogue; textIndex selects the ShopItemTitle/ShopItemDesc terms and imageIdx the
    /// shop sprite. Popular items are also listed under ShopItem.Category.None.
    /// </summary>
    private static readonly ShopItem[] SHOP_ITEMS = new ShopItem[]
    {
        new ShopItem(IAPurchaser.PRODUCT_ID_BOX1, ShopItem.Category.MysteryBox, false, 0, 0),
        new ShopItem(IAPurchaser.PRODUCT_ID_BOX2, ShopItem.Category.MysteryBox, true, 1, 1),
        new ShopItem(IAPurchaser.PRODUCT_ID_BOX3, ShopItem.Category.MysteryBox, false, 2, 2),
        new ShopItem(IAPurchaser.PRODUCT_ID_BOX4, ShopItem.Category.MysteryBox, false, 3, 3),
        new ShopItem(IAPurchaser.PRODUCT_ID_CASE_RUBY, ShopItem.Category.Cases, true, 4, 4),
        new ShopItem(IAPurchaser.PRODUCT_ID_CASE_SAPHIRE, ShopItem.Category.Cases, false, 5, 5),
        new ShopItem(IAPurchaser.PRODUCT_ID_CASE_BLACKPEARL, ShopItem.Category.Cases, false, 6, 6),
        new ShopItem(IAPurchaser.PRODUCT_ID_CASE_EMERALD, ShopItem.Category.Cases, false, 7, 7),
        new ShopItem(IAPurchaser.PRODUCT_ID_PATTERNCASE1, ShopItem.Category.Cases, true, 8, 8),
        new ShopItem(IAPurchaser.PRODUCT_ID_PATTERNCASE2, ShopItem.Category.Cases, false, 9, 9),
        new ShopItem(IAPurchaser.PRODUCT_ID_PATTERNCASE3, ShopItem.Category.Cases, false, 10, 10),
        new ShopItem(IAPurchaser.PRODUCT_ID_NOADS, ShopItem.Category.Money, true, 11, 11),
    };

    public static GameFeature GetFeature(GameFeature.Type type)
    {
        for (int i = 0; i < FEATURES.Length; i++)
        {
            if (FEATURES[i].type == type)
            {
                return FEATURES[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The features that open exactly at this rank.
    /// </summary>
    public static List<GameFeature> GetFeaturesAtLevel(int rank)
    {
        List<GameFeature> features = new List<GameFeature>();
        for (int i = 0; i < FEATURES.Length; i++)
        {
            if (FEATURES[i].unlockLevel == rank)
            {
                features.Add(FEATURES[i]);
            }
        }
        return features;
    }

    /// <summary>
    /// The feature that opens inventory category 0 to 4.
    /// </summary>
    public static GameFeature GetCategoryFeature(int category)
    {
        return GetFeature(GameFeature.Type.Category1 + category);
    }

    public static bool IsCategoryUnlocked(int category)
    {
        return GetCategoryFeature(category).IsUnlocked();
    }

    /// <summary>
    /// The casino, and chips with it, opens with its first game, the roulette.
    /// </summary>
    public static bool IsGamblingUnlocked()
    {
        return GetFeature(GameFeature.Type.Roulette).IsUnlocked();
    }

    public static bool IsUnlockedGameType(GamesItem.Type type)
    {
        return PlayerData.Instance.Rank.Value >= GetUnlockLevelNum(type);
    }

    public static int GetUnlockLevelNum(GamesItem.Type type)
    {
        return GAME_UNLOCK_LEVELS[(int)type];
    }

    /// <summary>
    /// Sticker slots of a weapon kind: none on knives and gloves.
    /// </summary>
    public static int StickerSlots(int weaponType)
    {
        switch ((ItemType)weaponType)
        {
            case ItemType.GutKnife:
            case ItemType.FlipKnife:
            case ItemType.Bayonet:
            case ItemType.M9Bayonet:
            case ItemType.Karambit:
            case ItemType.HuntsmanKnife:
            case ItemType.ButterflyKnife:
            case ItemType.FalchionKnife:
            case ItemType.ShadowDaggers:
            case ItemType.BowieKnife:
            case ItemType.BloodhoundGloves:
            case ItemType.DriverGloves:
            case ItemType.HandWraps:
            case ItemType.MotoGloves:
            case ItemType.SpecialistGloves:
            case ItemType.SportGloves:
            case ItemType.HydraGloves:
            case ItemType.StilettoKnife:
            case ItemType.UrsusKnife:
            case ItemType.NavajaKnife:
            case ItemType.TalonKnife:
                return 0;
            default:
                return STICKER_SLOTS;
        }
    }

    /// <summary>
    /// Most cases opened in one go.
    /// </summary>
    public static int GetNumOfMaxCaseOpens()
    {
        return MAX_CASE_OPENS;
    }

    /// <summary>
    /// The products of a shop tab; None is the tab of the popular ones.
    /// </summary>
    public static List<ShopItem> GetShopItems(ShopItem.Category category)
    {
        List<ShopItem> items = new List<ShopItem>();
        for (int i = 0; i < SHOP_ITEMS.Length; i++)
        {
            if (category == ShopItem.Category.None ? SHOP_ITEMS[i].isPopular : SHOP_ITEMS[i].category == category)
            {
                items.Add(SHOP_ITEMS[i]);
            }
        }
        return items;
    }

    private static AvatarData Avatar(string playerName, bool isFemale, int idxHair, int idxLips, int idxGlasses, int idxTorso,
        int idxColorSkin, int idxColorHair, int idxColorTorso, int idxColorLips)
    {
        AvatarData avatar = new AvatarData(null);
        avatar.playerName = playerName;
        avatar.isFemale = isFemale;
        avatar.idxHair = idxHair;
        avatar.idxLips = idxLips;
        avatar.idxGlasses = idxGlasses;
        avatar.idxTorso = idxTorso;
        avatar.idxColorSkin = idxColorSkin;
        avatar.idxColorHair = idxColorHair;
        avatar.idxColorTorso = idxColorTorso;
        avatar.idxColorLips = idxColorLips;
        return avatar;
    }
}
