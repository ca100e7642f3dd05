/*
 * Shared controller for the menu-style scenes: a singleton per subclass that connects the header
 * widgets (rank, money, coins, avatar, daily reward) to the screen and dialog managers, and routes
 * Unity's lifecycle callbacks into overridable On* hooks. Awake registers the instance and wakes
 * the managers. Start sets up the widgets and subscribes to EventManager events. Update routes the
 * Escape key and polls the daily reward, and OnDisable tears everything down and unsubscribes.
 * Subclasses supply only the first screen and what happens when back is pressed on the root
 * screen. Header buttons go through CanClick, so they do nothing while a round on the active
 * screen is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class BaseSceneManager<T> : MonoBehaviour where T : MonoBehaviour
{

    [SerializeField]
    protected RankController rankController;
    [SerializeField]
    protected MoneyController moneyController;
    [SerializeField]
    protected CoinsController coinsController;
    [SerializeField]
    protected Image imgDailyIcon;
    [SerializeField]
    protected Image imgDailyIndicator;
    [SerializeField]
    protected AvatarSetter avatar;
    [SerializeField]
    protected Text textPlayerName;


    public DialogManager DialogManager;
    public ScreenManager ScreenManager;
    public MainMenuController mainMenu;
    [SerializeField]
    protected Canvas mainCanvas;
    [SerializeField]
    protected CanvasScaler mainCanvasScaler;
    [SerializeField]
    protected GraphicRaycaster mainGraphicsRaycaster;

    /// <summary>
    /// True while the daily reward is not yet claimable, which makes OnUpdate recheck it every
    /// DAILY_UPDATE_INTERVAL seconds.
    /// </summary>
    private bool bUpdateDaily;
    /// <summary>
    /// Seconds accumulated since the last periodic daily check; OnUpdate resets it to 0 each time
    /// it runs the check.
    /// </summary>
    private float dailyUpdateCounter;
    private const float DAILY_UPDATE_INTERVAL = 90f;

    /// <summary>
    /// Called twice in OnStart, once for the screen manager and once for the main menu, so both
    /// start on the same screen only if it returns the same value on each call.
    /// </summary>
    protected abstract ScreenManager.ScreenType StartScreen();
    /// <summary>
    /// Invoked when Escape is pressed with no dialog open and ScreenManager.OnBackPressed returns
    /// true.
    /// </summary>
    protected abstract void OnScreenManagerBackPressed();

    /// <summary>
    /// Static fields of a generic class exist once per constructed type, so each subclass has its
    /// own instance slot.
    /// </summary>
    private static T _instance;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    public virtual void Awake()
    {
        // A second copy of the same subclass is destroyed immediately, before its OnAwake runs, so
        // the first registered instance is kept and its managers are not woken twice.
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            // GetComponent<T> returns the component of type T on this same object, which gives
            // Instance its subclass type.
            _instance = this.GetComponent<T>();
            OnAwake();
        }
    }

    protected virtual void OnAwake()
    {
        ScreenManager.OnAwake();
        DialogManager.OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
        ScreenManager.Init(StartScreen());
        mainMenu.Init(StartScreen());

        rankController.Init();
        moneyController.Init();
        avatar.Init(PlayerData.Instance.PlayerAvatar);
        textPlayerName.text = PlayerData.Instance.PlayerAvatar.playerName;

        // While gambling is locked, the coins widget is hidden and OnGamblingUnlocked listens for
        // rank changes so it can reveal the widget later.
        if (GamesConfig.IsGamblingUnlocked())
        {
            coinsController.Init();
        }
        else
        {
            coinsController.gameObject.SetActive(false);
            EventManager.AddHandler(EVENT.RANK, OnGamblingUnlocked);
        }

        EventManager.AddHandler(EVENT.DAILY_CLAIM, CheckDailyIcon);
        EventManager.AddHandler(EVENT.PROFILE_CHANGE, OnProfileChanged);

        if (PlayerData.Instance.SessionInfo.ShowDialogBotInactive)
        {
            DialogManager.ShowOfflineIncome();
        }

        // The default is true, so the profile dialog opens whenever the flag has never been
        // stored.
        if (ObscuredPrefs.GetBool(PlayerData.KEY_FIRSTTIME_PROFILE, true))
        {
            DialogManager.ShowProfileDialog();
        }

        // Sets the initial daily icon state and, if the reward is not yet due, turns on the
        // periodic recheck in OnUpdate.
        CheckDailyIcon();
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnDisable()
    {
        OnDisabled();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Quit also goes through OnAppPause, with quitStatus set to true, so subclasses can save in
        // one place.
        ScreenManager.onAppPause(pauseStatus, false);
        OnAppPause(pauseStatus, false);
    }

    private void OnApplicationQuit()
    {
        ScreenManager.onAppPause(false, true);
        OnAppPause(false, true);
    }

   /// <summary>
   /// Empty hook; overrides receive every pause, every resume and the quit here.
   /// </summary>
   protected virtual void OnAppPause(bool pause, bool quitStatus)
    {

    }

    /// <summary>
    /// Unsubscribes every handler added in OnStart, so EventManager no longer calls into this scene
    /// after it is disabled.
    /// </summary>
    protected virtual void OnDisabled()
    {
        DialogManager.Destroy();
        moneyController.Destroy();
        coinsController.Destroy();
        ScreenManager.OnDestroy();
        rankController.Destroy();
        EventManager.RemoveHandler(EVENT.RANK, OnGamblingUnlocked);
        EventManager.RemoveHandler(EVENT.DAILY_CLAIM, CheckDailyIcon);
        EventManager.RemoveHandler(EVENT.PROFILE_CHANGE, OnProfileChanged);
    }

    protected virtual void OnUpdate()
    {
        // Back priority: an open dialog takes the press first; otherwise the screen manager
        // handles it, and only when it returns true does the subclass's OnScreenManagerBackPressed
        // run.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (DialogManager.IsActivated)
                DialogManager.OnBackPressed();
            else if (ScreenManager.OnBackPressed())
            {
                OnScreenManagerBackPressed();
            }
        }
        if (bUpdateDaily)
        {
            dailyUpdateCounter += Time.deltaTime;
            // Example: with progress at 0.4, the check runs once the counter passes 90 seconds and
            // then restarts from 0; once progress reaches 1, CheckDailyIcon clears bUpdateDaily
            // and the polling stops.
            if (dailyUpdateCounter > DAILY_UPDATE_INTERVAL)
            {
                dailyUpdateCounter = 0;
                CheckDailyIcon();
            }
        }
        DialogManager.OnUpdate();
        ScreenManager.OnUpdate();
        
    }

    /// <summary>
    /// Handler for PROFILE_CHANGE; repeats the avatar and name setup done in OnStart.
    /// </summary>
    private void OnProfileChanged()
    {
        avatar.Init(PlayerData.Instance.PlayerAvatar);
        textPlayerName.text = PlayerData.Instance.PlayerAvatar.playerName;
    }

    /// <summary>
    /// Handler for RANK while gambling is locked; it rechecks on each rank change, and on unlock it
    /// shows and initializes the coins widget and removes itself so it runs only once.
    /// </summary>
    private void OnGamblingUnlocked()
    {
        if (GamesConfig.IsGamblingUnlocked())
        {
            coinsController.gameObject.SetActive(true);
            coinsController.Init();
            EventManager.RemoveHandler(EVENT.RANK, OnGamblingUnlocked);
        }
    }

    /// <summary>
    /// FloatToClaim is used as progress toward the next claim, where 1 or more means claimable.
    /// Example: 0.25 gives a quarter-filled indicator with the icon hidden; 1.3 gives a full
    /// indicator with the icon shown.
    /// </summary>
    private void CheckDailyIcon()
    {
        float currProgress = PlayerData.Instance.DailyReward.FloatToClaim();
        if (currProgress >= 1f)
        {
            bUpdateDaily = false;
            imgDailyIndicator.fillAmount = 1f;
            imgDailyIcon.enabled = true;
        }
        else
        {
            bUpdateDaily = true;
            imgDailyIndicator.fillAmount = currProgress;
            imgDailyIcon.enabled = false;
        }
    }

    /// <summary>
    /// This is a coroutine, so callers must start it with StartCoroutine. Hiding the canvas,
    /// raycaster and scaler and then waiting for WaitForEndOfFrame lets the frame render without
    /// the UI before the capture. The UI is restored and the texture destroyed right after
    /// ShareImage returns.
    /// </summary>
    public IEnumerator ShareScreenshot(string caption)
    {
        mainCanvas.enabled = false;
        mainGraphicsRaycaster.enabled = false;
        mainCanvasScaler.enabled = false;
        yield return new WaitForEndOfFrame();
        Texture2D texture = ScreenCapture.CaptureScreenshotAsTexture();
        NatShareU.NatShare.ShareImage(texture, caption);
        mainCanvas.enabled = true;
        mainGraphicsRaycaster.enabled = true;
        mainCanvasScaler.enabled = true;
        Destroy(texture);
    }

    #region Events
    /// <summary>
    /// Opens the daily reward dialog only when reachability reports Online; otherwise it shows a
    /// connect-first info dialog through the active scene's DialogManager.
    /// </summary>
    public void OnDailyClicked()
    {
        if (CanClick())
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            if (InternetReachabilityWrapper.Instance.GetState() != InternetReachabilityWrapper.State.Online)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowInfo(I2.Loc.LocalizationManager.GetTranslation("Dialog.Connect.Title"), I2.Loc.LocalizationManager.GetTranslation("Dialog.Connect.Desc"), TextAnchor.MiddleCenter);
                return;
            }
            SceneManager.Instance.GetActiveSceneDialogManager().ShowDailyReward();
        }
    }

    /// <summary>
    /// Marks the shop in the main menu and then switches screens; GetActiveSceneScreenManager
    /// returns null outside the Game and Casino scenes.
    /// </summary>
    public void OnShopClicked()
    {
        if (CanClick())
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            mainMenu.OnShopButtonPressed();
            SceneManager.Instance.GetActiveSceneScreenManager().ChangeScreen(ScreenManager.ScreenType.Shop);
        }

    }

    public void OnProfileClicked()
    {
        if (CanClick())
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            DialogManager.ShowProfileDialog();
        }
    }

    public void OnRankClicked()
    {
        if (CanClick())
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            rankController.OnButtonClicked();
        }
    }


    /// <summary>
    /// Returns false while the screen selected in the main menu has a round running: roulette or
    /// ads in progress, jackpot in progress or rolling, crash not idle, or, on the Gamblimg screen,
    /// a skins jackpot outside Idle and Result or a case battle in Play. Example: on Crash in any
    /// state other than Idle, every header button is ignored.
    /// </summary>
    protected bool CanClick()
    {
        if (mainMenu.ActiveButton.Type == ScreenManager.ScreenType.Roulette && RouletteScreen.isInProgress)
        {
            return false;
        }
        if (mainMenu.ActiveButton.Type == ScreenManager.ScreenType.Ads && AdsScreen.IsInProgress)
        {
            return false;
        }
        if (mainMenu.ActiveButton.Type == ScreenManager.ScreenType.Jackpot && (JackpotScreen.isInProgress || JackpotScreen.isRolling))
        {
            return false;
        }
        if (mainMenu.ActiveButton.Type == ScreenManager.ScreenType.Crash && CrashScreen.gameState != CrashScreen.GameState.Idle)
        {
            return false;
        }
        if (mainMenu.ActiveButton.Type == ScreenManager.ScreenType.Gamblimg &&
            (SkinsJackpotScreen.currentState != SkinsJackpotScreen.GameState.Idle && SkinsJackpotScreen.currentState != SkinsJackpotScreen.GameState.Result||
            CaseBattleScreen.currState == CaseBattleScreen.BattleState.Play))
        {
            return false;
        }


        return true;
    }
    #endregion
}
