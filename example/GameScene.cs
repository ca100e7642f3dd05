using UnityEngine;
using UnityEngine.UI;
using static SceneTable;
using Scr = ScreenManager.ScreenType;

/// <summary>
/// The game scene: the scene manager with its screens (every screen but the casino's three; the skins jackpot and
/// the case battle open from the gambling menu in this scene), the bottom menu, the dialogs, and the ads manager,
/// which asks for ad consent through this scene's dialogs when it starts.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Component[] common = Common();
        MenuSceneFields();
        DialogManager dialogs = MenuSceneDialogs();

        GamesItem[] games =
        {
            Make<GamesItem>("type", GamesItem.Type.Clicker),
            Make<GamesItem>("type", GamesItem.Type.Flappy),
            Make<GamesItem>("type", GamesItem.Type.Defuse),
        };
        Host.Field(typeof(GamesScreen), "items", games);
        GamesScreen gamesScreen = ScreenOf<GamesScreen>(Scr.Games);
        Under(gamesScreen, games);

        // Side menu: all items, the five categories, cases, trade-up (InventoryScreen's indexes 0-7).
        Host.Field(typeof(SideMenuRollText), "types", new[] { SideMenuRollText.Type.Big, SideMenuRollText.Type.Sub,
            SideMenuRollText.Type.Sub, SideMenuRollText.Type.Sub, SideMenuRollText.Type.Sub, SideMenuRollText.Type.Sub,
            SideMenuRollText.Type.Big, SideMenuRollText.Type.Big });
        Host.Field(typeof(SideMenuRollText), "texts", 8);
        Host.Field(typeof(SideMenuRollText), "buttons", 8);
        Host.Field(typeof(InventoryScreen), "casesScreen", typeof(CasesSubScreen));
        Host.Field(typeof(InventoryScreen), "skinsScreen", typeof(SkinsSubScreen));
        Host.Field(typeof(InventoryScreen), "tradeUpScreen", typeof(TradeupSubScreen));
        Host.Field(typeof(CasesSubScreen), "itemPrefab", Prefab(typeof(CaseItemUI)));
        Host.Field(typeof(InventoryToggleButtons), "imgButtons", 5);
        Host.Field(typeof(InventoryToggleButtons), "textButtons", 5);
        Host.Field(typeof(InventoryButtonGroup), "imgButtons", 3);
        Host.Field(typeof(InventoryButtonGroup), "textButtons", 3);
        InventoryScreen inventory = ScreenOf<InventoryScreen>(Scr.Inventory);

        // Tabs in CaseType order, then souvenirs; the amounts a row buys at once.
        SideMenu(5);
        Host.Field(typeof(MarketScreen), "itemPrefab", Prefab(typeof(MarketItemUI)));
        Host.Field(typeof(CountControlsText), "values", new[] { 1, 5, 10 });
        Host.Field(typeof(CountControlsText), "texts", 3);
        MarketScreen market = ScreenOf<MarketScreen>(Scr.Market);

        Host.Field(typeof(UpgradesScreen), "itemPrefab", Prefab(typeof(UpgradeItemUI)));
        UpgradesScreen upgrades = ScreenOf<UpgradesScreen>(Scr.Upgrades);

        QuestItemUI[] quests = { Make<QuestItemUI>("slot", 1), Make<QuestItemUI>("slot", 2), Make<QuestItemUI>("slot", 3) };
        Host.Field(typeof(QuestsScreen), "items", quests);
        QuestsScreen questsScreen = ScreenOf<QuestsScreen>(Scr.Quests);
        Under(questsScreen, quests);

        Host.Field(typeof(StatsScreen), "itemPrefab", Prefab(typeof(StatItem)));
        StatsScreen stats = ScreenOf<StatsScreen>(Scr.Stats);

        Host.Field(typeof(SettingsScreen), "settings", Resources.Load<GameSettings>("game_settings"));
        SettingsScreen settings = ScreenOf<SettingsScreen>(Scr.Settings);

        CasinoItemUI skinJackpot = Make<CasinoItemUI>("type", CasinoItemUI.Type.SkinJackpot);
        Host.Field(typeof(CasinoItemUI), "btnsSmall", 3);
        Host.Field(typeof(CasinoItemUI), "btnsSmallImages", 3);
        CasinoItemUI casino = Make<CasinoItemUI>("type", CasinoItemUI.Type.Casino);
        Host.Field(typeof(CasinoItemUI), "btnsSmall", 0);
        Host.Field(typeof(CasinoItemUI), "btnsSmallImages", 0);
        CasinoItemUI caseBattle = Make<CasinoItemUI>("type", CasinoItemUI.Type.CaseBattle);
        Host.Field(typeof(GamblingScreen), "items", new[] { skinJackpot, casino, caseBattle });
        GamblingScreen gambling = ScreenOf<GamblingScreen>(Scr.Gamblimg);
        Under(gambling, skinJackpot, casino, caseBattle);

        // Pin rarities 4..0; this screen's scroll shows pin cells.
        Host.Field(typeof(LoopVerticalScrollRect), "cellPrefab", Prefab(typeof(PinItemUI)));
        AchievementsScreen achievements = ScreenOf<AchievementsScreen>(Scr.Achievements);
        Host.Field(typeof(LoopVerticalScrollRect), "cellPrefab", Prefab(typeof(WeaponItemUI)));

        // Tabs: the five WeaponLists (cheap, mid, high, knives, gloves).
        SellScreen sell = ScreenOf<SellScreen>(Scr.SellChips);

        Host.Field(typeof(CaseBattleSelect), "casePrefab", Prefab(typeof(CaseBattleSelectItem)));
        CaseRollUI[] rolls = { CaseRoll(false), CaseRoll(false) };
        Host.Field(typeof(CaseBattleRoll), "caseRolls", rolls);
        Host.Field(typeof(CaseBattleRoll), "playerUIs", 2);
        CaseBattleScreen battle = ScreenOf<CaseBattleScreen>(Scr.CaseBattle);
        Under(battle.GetComponentInChildren<CaseBattleRoll>(true), rolls);

        // Tabs in ShopItem.Category order.
        SideMenu(4);
        ShopDialog shop = ScreenOf<ShopDialog>(Scr.Shop);

        ScreenManager screens = Screens(gamesScreen, inventory, market, upgrades, questsScreen, stats, settings,
            ScreenOf<AdsScreen>(Scr.Ads), ScreenOf<ClickerScreen>(Scr.Clicker), gambling, achievements, sell,
            ScreenOf<SkinsJackpotScreen>(Scr.SkinJackpot), shop, battle);
        MainMenuController menu = Menu(Scr.Games, Scr.Inventory, Scr.Market, Scr.Upgrades, Scr.Quests,
            Scr.Stats, Scr.Settings, Scr.Ads, Scr.Gamblimg, Scr.Achievements, Scr.SellChips);

        Host.Field(typeof(GameSceneManager), "DialogManager", dialogs);
        Host.Field(typeof(GameSceneManager), "ScreenManager", screens);
        Host.Field(typeof(GameSceneManager), "mainMenu", menu);
        // The ads manager starts first: it asks for consent before the scene's own prompts and has
        // the ads ready for the offline income dialog's video.
        AdsManager ads = Make<AdsManager>();
        GameSceneManager manager = Make<GameSceneManager>();
        Under(manager, screens, menu, dialogs);

        Activate(common);
        Activate(ads, manager);
    }
}
