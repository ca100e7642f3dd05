/*
 * Defuse scene controller built on the Singleton base rather than BaseSceneManager, and not kept
 * across scene loads. It wakes its own dialog manager, shows money and, if gambling is unlocked,
 * chips, then starts the defuse game at level 1. Each frame it routes Escape and ticks the dialog
 * and the game. OnDisabled releases the dialog manager and both widgets.
 */
using UnityEngine;

public class DefuseSceneManager : Singleton<DefuseSceneManager>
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
    private CoinsController chipsController;

    [SerializeField]
    private DefuseController defuseController;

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
        chipsController.Destroy();
    }

    protected override void OnStart()
    {
        base.OnStart();
        moneyController.Init();
        if (GamesConfig.IsGamblingUnlocked())
        {
            chipsController.Init();
        }
        else
        {
            // Unlike BaseSceneManager, nothing listens for an unlock here, so the chips widget
            // stays hidden for the rest of this scene.
            chipsController.gameObject.SetActive(false);
        }
        StartDefuse(1);
    }

    /// <summary>
    /// Public entry point that hands the level to the defuse controller; OnStart uses it once with
    /// level 1.
    /// </summary>
    public void StartDefuse(int level)
    {
        defuseController.Init(level);
    }

    private void Update()
    {
        // An open dialog takes Escape first; otherwise the defuse controller handles back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (DialogManager.IsActivated)
                DialogManager.OnBackPressed();
            else
                defuseController.OnBackPressed();
        }
        DialogManager.OnUpdate();
        defuseController.OnUpdate();
    }
}
