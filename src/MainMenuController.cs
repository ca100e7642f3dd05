/*
 * Keeps the menu buttons in step with the shown screen. Init selects the button whose type matches
 * the starting screen and deselects the rest. OnButtonPressed shows a connection dialog instead
 * when Ads is pressed while offline. It ignores the press while the screen being left has a round
 * in progress. Only when the screen manager accepts the change does it play the menu sound,
 * request an interstitial and move the selection to the caller.
 */
using UnityEngine;
using I2.Loc;

public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    private MainMenuButton[] buttons;

    private MainMenuButton activeButton;

    public MainMenuButton ActiveButton
    {
        get
        {
            return activeButton;
        }
    }

    public void Init(ScreenManager.ScreenType activeType)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Init runs before SetSelected so each button's stored notification flag is loaded
            // before its badge is shown or cleared.
            buttons[i].Init();
            if (buttons[i].Type == activeType)
            {
                buttons[i].SetSelected(true);
                // Presses read activeButton.Type, so buttons must contain one of activeType before
                // any press is handled.
                activeButton = buttons[i];
            }
            else
            {
                buttons[i].SetSelected(false);
            }
        }
    }

    public void OnMarketButtonPressed()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].Type == ScreenManager.ScreenType.Market)
            {
                OnButtonPressed(buttons[i]);
                return;
            }
        }
    }

    public void OnShopButtonPressed()
    {
        // Only the current button's look changes; activeButton still refers to it.
        activeButton.SetSelected(false);
    }

    public void OnButtonPressed(MainMenuButton caller)
    {
        if(caller.Type == ScreenManager.ScreenType.Ads && Singleton<InternetReachabilityWrapper>.Instance.GetState() != InternetReachabilityWrapper.State.Online)
        {
            Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowInfo(
                LocalizationManager.GetTranslation("Dialog.Connect.Title"),
                LocalizationManager.GetTranslation("Dialog.Connect.Desc"),
                TextAnchor.MiddleCenter
            );
            return;
        }

        // These checks look at activeButton, the screen being left, not at the caller.
        if(activeButton.Type == ScreenManager.ScreenType.Ads && AdsScreen.IsInProgress)
        {
            return;
        }

        if(activeButton.Type == ScreenManager.ScreenType.Roulette && RouletteScreen.isInProgress)
        {
            return;
        }

        if(activeButton.Type == ScreenManager.ScreenType.Jackpot && (JackpotScreen.isInProgress || JackpotScreen.isRolling))
        {
            return;
        }


        if(activeButton.Type == ScreenManager.ScreenType.Crash)
        {
            if(CrashScreen.gameState != CrashScreen.GameState.Idle)
            {
                return;
            }
        }

        if(activeButton.Type == ScreenManager.ScreenType.Gamblimg)
        {
            // Leaving the Gamblimg screen is allowed only when the skins jackpot is Idle or Result
            // and no case battle is in Play.
            if(SkinsJackpotScreen.currentState != SkinsJackpotScreen.GameState.Idle && SkinsJackpotScreen.currentState != SkinsJackpotScreen.GameState.Result)
            {
                return;
            }

            if(CaseBattleScreen.currState == CaseBattleScreen.BattleState.Play)
            {
                return;
            }
        }

        // If ChangeScreen returns false, nothing below runs and the old button stays highlighted.
        if (Singleton<SceneManager>.Instance.GetActiveSceneScreenManager().ChangeScreen(caller.Type))
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenu);
            Singleton<AdsManager>.Instance.ShowInterstitial();
            // Deselecting before selecting means a press on the already active button ends with it
            // selected.
            activeButton.SetSelected(false);
            caller.SetSelected(true);
            activeButton = caller;
        }
    }

    public void SetNotification(ScreenManager.ScreenType type)
    {
        // Only the first button of the given type is notified; a type with no button does nothing.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].Type == type)
            {
                buttons[i].SetNotification();
                return;
            }
        }
    }
}
