using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Object = UnityEngine.Object;

/// <summary>
/// The scene table: what each of the game's six scenes holds, as the Unity scenes did. Each build registers the
/// serialized values the code cannot work without (Host.Field) and then creates the scene's root objects. Objects are
/// made inactive and put together first, then switched on, so that every Awake sees a complete scene. A value that
/// differs between objects of one type (menu buttons, game items, quest slots, cell prefabs...) is registered just
/// before the object that takes it is made.
/// </summary>
public static class SceneTable
{
    private static readonly Type[] CanvasParts = { typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster) };
    private static readonly Dictionary<Type, object> prefabs = new Dictionary<Type, object>();

    public static void Register()
    {
        Host.AddScene("start", BuildStart);
        Host.AddScene("loading", BuildLoading);
        Host.AddScene("game", GameScene.Build);
        Host.AddScene("casino", CasinoScene.Build);
        Host.AddScene("defuse", MiniGameScenes.BuildDefuse);
        Host.AddScene("flappy", MiniGameScenes.BuildFlappy);
    }

    /// <summary>
    /// The start scene: its manager with the info dialog, and the sound manager that lives for the whole run.
    /// </summary>
    private static void BuildStart()
    {
        AudioManager audio = Make<AudioManager>();
        DialogManager dialogs = Dialogs(DialogOf<InfoDialog>(Dialog.Type.InfoDialog));
        StartSceneManager manager = Make<StartSceneManager>("dialogManager", dialogs);
        Under(manager, dialogs);
        Activate(audio, manager);
    }

    private static void BuildLoading()
    {
        Activate(Make<LoadingSceneManager>());
    }

    // ---- building blocks ----

    /// <summary>
    /// A new inactive object named after T holding the extra components and then T, its fields filled from the
    /// Field table as it stands now.
    /// </summary>
    internal static T Make<T>(params Type[] with) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        foreach (Type t in with)
            go.AddComponent(t);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Make, with one serialized value of T registered first (for values that differ between objects of T).
    /// </summary>
    internal static T Make<T>(string field, object value) where T : Component
    {
        Host.Field(typeof(T), field, value);
        return Make<T>();
    }

    /// <summary>
    /// A screen on its own canvas (BaseScreen reads Canvas, CanvasScaler and GraphicRaycaster from its object).
    /// </summary>
    internal static T ScreenOf<T>(ScreenManager.ScreenType type) where T : BaseScreen
    {
        Host.Field(typeof(T), "scrType", type);
        return Make<T>(CanvasParts);
    }

    internal static T DialogOf<T>(Dialog.Type type) where T : Dialog
    {
        Host.Field(typeof(T), "type", type);
        return Make<T>();
    }

    /// <summary>
    /// A label whose term the scene sets (Localize.mTerm), with the parameters the code fills in.
    /// </summary>
    internal static LocalizationParamsManager Label(string name, string term)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Text>();
        go.AddComponent<Localize>().mTerm = term;
        return go.AddComponent<LocalizationParamsManager>();
    }

    /// <summary>
    /// A button of the next T made with its label inside it (hiding the button hides both); it goes under T once
    /// T is made.
    /// </summary>
    internal static Transform ButtonOf<T>(string button, string labelField, Component label = null)
    {
        GameObject go = new GameObject(button);
        go.SetActive(false);
        if (label == null)
        {
            label = new GameObject(labelField).AddComponent<Text>();
            label.gameObject.SetActive(false);
        }
        Under(go.transform, label);
        Host.Field(typeof(T), button, go);
        Host.Field(typeof(T), labelField, label);
        return go.transform;
    }

    /// <summary>
    /// A dialog manager on its canvas with these dialogs under it (each dialog finds its manager among its parents).
    /// </summary>
    internal static DialogManager Dialogs(params Dialog[] dialogs)
    {
        Host.Field(typeof(DialogManager), "dialogs", dialogs);
        DialogManager manager = Make<DialogManager>(CanvasParts);
        Under(manager, dialogs);
        return manager;
    }

    internal static ScreenManager Screens(params BaseScreen[] screens)
    {
        Host.Field(typeof(ScreenManager), "screens", screens);
        ScreenManager manager = Make<ScreenManager>();
        Under(manager, screens);
        return manager;
    }

    internal static MainMenuController Menu(params ScreenManager.ScreenType[] types)
    {
        MainMenuButton[] buttons = new MainMenuButton[types.Length];
        for (int i = 0; i < types.Length; i++)
            buttons[i] = Make<MainMenuButton>("type", types[i]);
        MainMenuController menu = Make<MainMenuController>("buttons", buttons);
        Under(menu, buttons);
        return menu;
    }

    /// <summary>
    /// The prefab of a component type (one per type for the run; a reset world makes them again).
    /// </summary>
    internal static object Prefab(Type type)
    {
        object prefab;
        if (!prefabs.TryGetValue(type, out prefab) || (Object)prefab == null)
            prefabs[type] = prefab = Host.Prefab(type);
        return prefab;
    }

    /// <summary>
    /// Puts the objects under the parent and marks them active; they wake with the parent.
    /// </summary>
    internal static void Under(Component parent, params Component[] children)
    {
        foreach (Component c in children)
        {
            c.transform.SetParent(parent.transform, false);
            c.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Switches the scene's root objects on, in order: Awake and OnEnable run through each hierarchy.
    /// </summary>
    internal static void Activate(params Component[] roots)
    {
        foreach (Component c in roots)
            c.gameObject.SetActive(true);
    }

    // ---- what several scenes hold ----

    /// <summary>
    /// The sprite tables (array lengths reach every index the code uses), the pool of floating texts and the
    /// camera: the scene-local objects of the game, casino, defuse and flappy scenes.
    /// </summary>
    internal static Component[] Common()
    {
        Host.Field(typeof(ResourcesManager), "sprBigButtons", 4);
        Host.Field(typeof(ResourcesManager), "sprWeaponRarity", 7);
        Host.Field(typeof(ResourcesManager), "sprWeaponRarityBot", 7);
        Host.Field(typeof(ResourcesManager), "sprCardsBigBg", 7);
        Host.Field(typeof(ResourcesManager), "sprItemHighlights", 7);
        Host.Field(typeof(ResourcesManager), "sprUpgrades", 23);
        Host.Field(typeof(ResourcesManager), "sprQuestFeature", 2);
        Host.Field(typeof(ResourcesManager), "sprSettingsIcons", 2);
        Host.Field(typeof(ResourcesManager), "sprPins", 22);
        Host.Field(typeof(ResourcesManager), "sprMenuButtonsStandard", Enum.GetValues(typeof(ScreenManager.ScreenType)).Length);
        Host.Field(typeof(ResourcesManager), "sprMenuButtonsSelected", Enum.GetValues(typeof(ScreenManager.ScreenType)).Length);
        Host.Field(typeof(ResourcesManager), "sprBaseButtons", 3);
        Host.Field(typeof(ResourcesManager), "sprCasinoButtonBg", 2);
        Host.Field(typeof(ResourcesManager), "sprCasinoImagesNormal", 3);
        Host.Field(typeof(ResourcesManager), "sprCasinoImagesSelected", 3);
        Host.Field(typeof(ResourcesManager), "sprQuestBgEffects", 3);
        Host.Field(typeof(ResourcesManager), "sprCountCaseOpen", 2);
        Host.Field(typeof(ResourcesManager), "sprToggleButton", 2);
        Host.Field(typeof(ResourcesManager), "sprRoutetteBtns", 3);
        Host.Field(typeof(ResourcesManager), "sprRoulettePopup", 2);
        Host.Field(typeof(ResourcesManager), "sprDailyGifts", PlayerDailyReward.REWARDS.Length);
        Host.Field(typeof(ResourcesManager), "sprHeads", 2);
        Host.Field(typeof(ResourcesManager), "sprHairs", 6);
        Host.Field(typeof(ResourcesManager), "sprLips", 6);
        Host.Field(typeof(ResourcesManager), "sprTorso", 4);
        Host.Field(typeof(ResourcesManager), "sprGlasses", 3);
        Host.Field(typeof(ResourcesManager), "sprShopItems", 12);
        Host.Field(typeof(ClicksTextController), "texts", 10);
        Camera camera = Make<Camera>();
        camera.gameObject.name = "Main Camera";
        camera.gameObject.tag = "MainCamera";
        return new Component[] { Make<ResourcesManager>(), Make<ClicksTextController>(), camera };
    }

    /// <summary>
    /// Values shared by the game and casino scenes' screens, dialogs and prefabs.
    /// </summary>
    internal static void MenuSceneFields()
    {
        Host.Field(typeof(WeaponItemUI), "imgStickers", 4);
        Host.Field(typeof(CaseOpenResultDialog), "imgStickers", 4);
        Host.Field(typeof(CaseOpenResultDialog), "textStickersPlus", 4);
        Host.Field(typeof(CaseOpenCountControl), "imgButtons", GamesConfig.GetNumOfMaxCaseOpens());
        Host.Field(typeof(CaseOpenCountControl), "textButtons", GamesConfig.GetNumOfMaxCaseOpens());
        Host.Field(typeof(BuyWeaponDialog), "items", 5);
        Host.Field(typeof(InventoryFilterDialog), "rarityFilterCheckboxes", 7);
        Host.Field(typeof(MoveItemsDialog), "items", 5);
        Host.Field(typeof(MoveItemsDialog), "itemsTexts", 5);
        Host.Field(typeof(ProfileDialog), "imgColors", AvatarData.COLOR_SKINS.Length);
        Host.Field(typeof(ProfileDialog), "imgColorSelectBtns", 4);
        Host.Field(typeof(ProfileDialog), "textColorSelectBtns", 4);
        Host.Field(typeof(JackpotRoll), "avatars", 10);
        Host.Field(typeof(GamblingSideMenu), "textsPlayers", 9);
        Host.Field(typeof(GamblingSideMenu), "contentPlayers", 9);
        Host.Field(typeof(LoopVerticalScrollRect), "cellPrefab", Prefab(typeof(WeaponItemUI)));
        Host.Field(typeof(CaseOpenDialog), "caseRollPrefab", CaseRoll(true));
        Host.Field(typeof(RankDialog), "itemPrefab", Prefab(typeof(RankDialogItemUI)));
        Host.Field(typeof(PinDetailDialog), "prefabItem", Prefab(typeof(PinWeaponUI)));
        Host.Field(typeof(CaseDetailDialog), "itemPrefab", Prefab(typeof(ItemUISimple)));
        Host.Field(typeof(ShopDialog), "itemprefab", Prefab(typeof(ShopItemUI)));
    }

    /// <summary>
    /// Every dialog the game and casino scenes show (each Show* of DialogManager finds its dialog by type).
    /// </summary>
    internal static DialogManager MenuSceneDialogs()
    {
        return Dialogs(
            DialogOf<ApplyStickersDialog>(Dialog.Type.ApplyStickers),
            DialogOf<BuyChipsDialog>(Dialog.Type.BuyChips),
            DialogOf<BuyWeaponDialog>(Dialog.Type.BuyDialog),
            DialogOf<CaseDetailDialog>(Dialog.Type.CaseDetail),
            DialogOf<CaseOpenDialog>(Dialog.Type.CaseOpen),
            DialogOf<CaseOpenResultDialog>(Dialog.Type.CaseOpenResult),
            DialogOf<DailyRewardDialog>(Dialog.Type.DailyReward),
            DialogOf<GDPRDialog>(Dialog.Type.GRPD),
            DialogOf<InfoDialog>(Dialog.Type.InfoDialog),
            DialogOf<InventoryFilterDialog>(Dialog.Type.InventoryFilter),
            DialogOf<JackpotSelectDialog>(Dialog.Type.JackpotSelect),
            DialogOf<MoveItemsDialog>(Dialog.Type.MoveItems),
            DialogOf<MultipleNewItemsDialog>(Dialog.Type.MultipleNewItem),
            DialogOf<NewCaseDialog>(Dialog.Type.NewCase),
            OfflineIncome(),
            DialogOf<PinDetailDialog>(Dialog.Type.PinDetail),
            DialogOf<ProfileDialog>(Dialog.Type.Profile),
            DialogOf<RankDialog>(Dialog.Type.Rank),
            DialogOf<RateDialog>(Dialog.Type.Rate));
    }

    private static OfflineIncomeDialog OfflineIncome()
    {
        LocalizationParamsManager desc = Label("textDesc", "OfflineIncome.Desc");
        Host.Field(typeof(OfflineIncomeDialog), "textDescParams", desc);
        Transform video = ButtonOf<OfflineIncomeDialog>("goVideo", "textVideoBtn");
        OfflineIncomeDialog dialog = DialogOf<OfflineIncomeDialog>(Dialog.Type.OfflineIncome);
        Under(dialog, desc, video);
        return dialog;
    }

    /// <summary>
    /// The side tab bar the next screen gets (SideMenuText is made with its owner).
    /// </summary>
    internal static void SideMenu(int tabs)
    {
        Host.Field(typeof(SideMenuText), "buttons", tabs);
        Host.Field(typeof(SideMenuText), "texts", tabs);
    }

    /// <summary>
    /// A case reel as the scene has it: 7 tiles 240 apart on the strip that moves, and the recycle marker left of
    /// the pointer (tiles passing it jump one strip length ahead).
    /// </summary>
    internal static CaseRollUI CaseRoll(bool prefab)
    {
        object made;
        if (prefab && prefabs.TryGetValue(typeof(CaseRollUI), out made) && (Object)made != null)
            return (CaseRollUI)made;
        GameObject strip = new GameObject("rectRoll");
        strip.SetActive(false);
        RollItemUI[] tiles = new RollItemUI[7];
        for (int i = 0; i < tiles.Length; i++)
        {
            GameObject tile = new GameObject("item" + i);
            tile.transform.SetParent(strip.transform, false);
            tiles[i] = tile.AddComponent<RollItemUI>();
        }
        GameObject helper = new GameObject("helper");
        helper.SetActive(false);
        helper.transform.localPosition = new Vector3(-600f, 0f, 0f);
        Host.Field(typeof(CaseRollUI), "items", tiles);
        Host.Field(typeof(CaseRollUI), "rectRoll", strip.transform);
        Host.Field(typeof(CaseRollUI), "helper", helper.transform);
        CaseRollUI roll = prefab ? (CaseRollUI)(prefabs[typeof(CaseRollUI)] = Host.Prefab(typeof(CaseRollUI))) : Make<CaseRollUI>();
        Under(roll, strip.transform, helper.transform);
        return roll;
    }
}
