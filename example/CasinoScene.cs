using UnityEngine;
using static SceneTable;
using Scr = ScreenManager.ScreenType;

/// <summary>
/// The casino scene: the scene manager with the jackpot, roulette and crash screens (the bottom menu switches
/// between them) and the shop (the top bar's shop button), and the dialogs.
/// </summary>
public static class CasinoScene
{
    public static void Build()
    {
        Component[] common = Common();
        MenuSceneFields();
        DialogManager dialogs = MenuSceneDialogs();

        // One history light per remembered roulette result.
        Host.Field(typeof(RouletteController), "imgHistory", 5);
        SideMenu(4);
        ScreenManager screens = Screens(ScreenOf<JackpotScreen>(Scr.Jackpot), ScreenOf<RouletteScreen>(Scr.Roulette),
            ScreenOf<CrashScreen>(Scr.Crash), ScreenOf<ShopDialog>(Scr.Shop));
        MainMenuController menu = Menu(Scr.Jackpot, Scr.Roulette, Scr.Crash);

        Host.Field(typeof(CasinoSceneManager), "DialogManager", dialogs);
        Host.Field(typeof(CasinoSceneManager), "ScreenManager", screens);
        Host.Field(typeof(CasinoSceneManager), "mainMenu", menu);
        CasinoSceneManager manager = Make<CasinoSceneManager>();
        Under(manager, screens, menu, dialogs);

        Activate(common);
        Activate(manager);
    }
}
