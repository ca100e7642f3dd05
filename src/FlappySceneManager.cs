/*
 * Flappy scene controller on the Singleton base, not kept across scene loads. It wakes the dialog
 * manager, shows money and, if gambling is unlocked, coins, then starts the flappy game. Each
 * frame it routes Escape and ticks the dialog and game controllers. OnDisabled releases the dialog
 * manager and both widgets.
 */
using UnityEngine;

public class FlappySceneManager : Singleton<FlappySceneManager>
{

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return false;
        }
    }

    [SerializeField]
    private MoneyController moneyController;
    [SerializeField]
    private CoinsController coinsController;

    [SerializeField]
    private FlappyController flappyController;

    public DialogManager DialogManager;

    protected override void OnAwake()
    {
        base.OnAwake();
        DialogManager.OnAwake();
    }

    protected override void OnDisabled()
    {
        base.OnDisabled();
        DialogManager.Destroy();
        moneyController.Destroy();
        coinsController.Destroy();
    }

    protected override void OnStart()
    {
        base.OnStart();
        moneyController.Init();
        if (GamesConfig.IsGamblingUnlocked())
        {
            coinsController.Init();
        }
        else
        {
            coinsController.gameObject.SetActive(false);
        }
        InitGame();
    }

    /// <summary>
    /// Public; OnStart calls it once, after the widgets are set up.
    /// </summary>
    public void InitGame()
    {
        flappyController.Init();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open dialog takes Escape first; otherwise the flappy controller handles back.
            if (DialogManager.IsActivated)
                DialogManager.OnBackPressed();
            else
                flappyController.OnBackPressed();
        }
        DialogManager.OnUpdate();
        flappyController.OnUpdate();
    }
}
