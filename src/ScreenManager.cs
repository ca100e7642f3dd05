/*
 * Owns all screens and shows one at a time. OnAwake wakes and disables every screen, Init shows
 * the first one, and ChangeScreen only starts hiding the current screen. The swap itself happens
 * in OnUpdate once that screen reports Inactive; bChange and newScreen carry the pending switch
 * between those calls, and further requests are refused until it completes.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    public enum ScreenType
    {
        None,
        Games, //free money
        Inventory, //inventory
        Market,
        Upgrades,
        Quests,
        Stats,
        Settings,
        Ads,
        Clicker,
        Gamblimg,
        Achievements,
        BuyChips,
        SellChips,
        Roulette,
        Jackpot,
        Crash,
        SkinJackpot,
        Trading,
        Shop,
        CaseBattle,
    }

    /// <summary>
    /// Found by each screen's ScrType; if two share a type, the first in the array wins.
    /// </summary>
    [SerializeField] private BaseScreen[] screens;

    private BaseScreen currScreen;

    /// <summary>
    /// True from ChangeScreen until OnUpdate finishes the swap; newScreen holds the target
    /// meanwhile.
    /// </summary>
    private bool bChange;
    private BaseScreen newScreen;

    #region Facade

    public void OnAwake()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].OnAwake();
            screens[i].Disable();
        }

        bChange = false;
    }

    public void OnDestroy()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].OnDestroy();
        }
    }

    #endregion
    
    public void Init(ScreenType type)
    {
        // Works only while no screen is current; a later call logs an error and changes nothing.
        if (currScreen == null)
        {
            currScreen = GetScreenByType(type);
            currScreen.Enable();
            currScreen.Show();
        }
        else
        {
            Debug.LogError("WTF?");
        }
    }

    public bool ChangeScreen(ScreenType newScr)
    {
        // Refuses a switch to the screen already shown, or while another switch is pending.
        if (currScreen.ScrType == newScr || bChange)
        {
            return false;
        }

        currScreen.Hide();

        newScreen = GetScreenByType(newScr);
        bChange = true;

        return true;
    }

    #region Facade

    public void onAppPause(bool pause, bool quit)
    {
        if (currScreen != null)
        {
            currScreen.OnAppPause(pause, quit);
        }
    }

    public void OnUpdate()
    {
        // The swap waits until the old screen's hide reaches the Inactive state, so hide animations run
        // to the end.
        if (bChange && currScreen.CurrState == BaseScreen.State.Inactive)
        {
            currScreen.Disable();
            currScreen = newScreen;
            currScreen.Show();
            bChange = false;
        }

        // Per-frame updates reach the current screen only while it is Active.
        if (currScreen != null && currScreen.CurrState == BaseScreen.State.Active)
        {
            currScreen.OnUpdate();
        }
    }

    public bool OnBackPressed()
    {
        if (currScreen != null)
        {
            return currScreen.OnBackPressed();
        }

        return true;
    }

    #endregion

    private BaseScreen GetScreenByType(ScreenType type)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i].ScrType == type)
            {
                return screens[i];
            }
        }

        // No screen has that type.
        return null;
    }
}
