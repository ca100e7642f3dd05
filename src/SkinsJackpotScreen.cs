using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Jackpot played with inventory items instead of chips. The player picks items in
/// JackpotSelectDialog for one of the price rooms, 2 to 8 bots join with items from the same room,
/// and the roll picks one winner who takes every item. Player index 0 is always the local player.
/// </summary>
public class SkinsJackpotScreen : BaseScreen {

    public enum GameState {
        Idle,
        Waiting,
        Rolling,
        Result
    }

    #region Fields
    [SerializeField]
    private JackpotRoll roll;
    [SerializeField]
    private GamblingSideMenu sideMenu;
    [SerializeField]
    private Text textDesc;
    [SerializeField]
    private Text textChance;

    /// <summary>
    /// Static so BaseSceneManager and MainMenuController can block navigation while a round runs.
    /// </summary>
    public static GameState currentState;

    /// <summary>
    /// Price window of each room, in money. The select dialog lists only items inside the window,
    /// and the bots bet items from it too.
    /// </summary>
    private static readonly float[] ROOM_MIN_PRICES = { 0.03f, 1f, 10f };
    private static readonly float[] ROOM_MAX_PRICES = { 1f, 10f, 1000f };

    private int room;
    private bool isSelecting;
    private List<Item> playerItems = new List<Item>();
    private List<Item> allItems = new List<Item>();
    private List<double> bets = new List<double>();
    private double currentBet;
    private double bank;
    #endregion Fields

    #region Methods
    public override void OnAwake() {
        base.OnAwake();

        // The select dialog hands its choice back when it closes.
        EventManager.AddHandler(EVENT.POP_UP_CLOSED, OnDialogClosed);
    }

    public override void OnDestroy() {
        base.OnDestroy();

        EventManager.RemoveHandler(EVENT.POP_UP_CLOSED, OnDialogClosed);
    }

    private void OnEnable() {
        JackpotRoll.OnRollFinished += OnRollFinished;
    }

    private void OnDisable() {
        JackpotRoll.OnRollFinished -= OnRollFinished;
    }

    protected override void Init() {
        currentState = GameState.Idle;
        isSelecting = false;

        roll.Init();
        sideMenu.Init(true);
        textDesc.text = LocalizationManager.GetTranslation("SkinsJackpot.PlaceBetMsg");
        textChance.text = 0.ToString("P2");
    }

    /// <summary>
    /// Back is refused while bots join or the roll runs; otherwise it returns to the gambling menu.
    /// </summary>
    public override bool OnBackPressed() {
        if (currentState == GameState.Idle || currentState == GameState.Result) {
            BaseSceneManager<GameSceneManager>.Instance.ScreenManager.ChangeScreen(ScreenManager.ScreenType.Gamblimg);
        }
        return false;
    }

    public void OnRoomClicked(int idx) {
        if (currentState == GameState.Waiting || currentState == GameState.Rolling) {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        room = idx;
        isSelecting = true;
        SceneManager.Instance.GetActiveSceneDialogManager().ShowJackpotSelect(ROOM_MIN_PRICES[room], ROOM_MAX_PRICES[room], 0);
    }

    /// <summary>
    /// The dialog keeps its selection when its bet button closes it and clears it on back, so an
    /// empty selection means nothing was bet.
    /// </summary>
    private void OnDialogClosed() {
        // Other dialogs queued before the select dialog close first, and are skipped.
        DialogManager dialogManager = SceneManager.Instance.GetActiveSceneDialogManager();
        if (!isSelecting || dialogManager.activeDialogType != Dialog.Type.JackpotSelect) { return; }
        isSelecting = false;

        JackpotSelectDialog dialog = (JackpotSelectDialog)dialogManager.GetDialog(Dialog.Type.JackpotSelect);
        if (dialog.selectedItems.Count == 0) { return; }

        playerItems = new List<Item>(dialog.selectedItems);
        currentBet = dialog.currentBet;
        StartCoroutine(StartJackpot());
    }

    private IEnumerator StartJackpot() {
        currentState = GameState.Waiting;

        roll.Init();
        sideMenu.Init(true);
        allItems = new List<Item>(playerItems);
        bets = new List<double>();
        bets.Add(currentBet);
        bank = currentBet;

        sideMenu.SetBankText(Util.GetFormattedMoney(bank));
        sideMenu.SetPlayerText(0, Util.GetFormattedMoney(currentBet));
        textChance.text = 1.ToString("P2");
        textDesc.text = LocalizationManager.GetTranslation("SkinsJackpot.Waiting");

        // Int Random.Range excludes the upper bound: 3 to 9 players including the local player.
        int totalPlayers = Random.Range(3, 10);
        yield return new WaitForSeconds(1.0f);

        for (int i = 1; i < totalPlayers; i++) {
            AddBot(i);
            yield return new WaitForSeconds(1.0f);
        }

        currentState = GameState.Rolling;
        textDesc.text = LocalizationManager.GetTranslation("Roulette.Rolling");
        PlayerData.Instance.Stats.ChangeValue((int)StatsList.SkinsJackpotPlayed, 1);

        roll.Init();
        // The winner is decided inside InitData, so the items are settled before the animation:
        // the bet leaves the inventory and, on a win, every item in the bank comes back.
        roll.InitData(bets, bank);
        PlayerData.Instance.Inventory.RemoveWeapons(playerItems);
        if (roll.WinningPlayer == 0) {
            PlayerData.Instance.Inventory.AddWeapons(allItems);
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.SkinsJackpotWon, (float)(bank - currentBet));
        }
        else {
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.SkinsJackpotLost, (float)currentBet);
        }
        roll.Roll(Random.Range(3, 6));
    }

    /// <summary>
    /// A bot bets 1 to 3 items from the room's price window.
    /// </summary>
    private void AddBot(int idx) {
        double bet = 0;
        int count = Random.Range(1, 4);
        for (int i = 0; i < count; i++) {
            WeaponTemplate wt = DatabaseManager.Instance.GetRandomWeaponTemplate(ROOM_MIN_PRICES[room], ROOM_MAX_PRICES[room]);
            WeaponItem item = WeaponGenerator.Generate(wt, false, false, ROOM_MIN_PRICES[room], ROOM_MAX_PRICES[room], true);
            allItems.Add(item);
            bet += item.price;
        }

        bets.Add(bet);
        bank += bet;

        sideMenu.SetBankText(Util.GetFormattedMoney(bank));
        sideMenu.SetPlayerText(idx, Util.GetFormattedMoney(bet));
        textChance.text = (currentBet / bank).ToString("P2");
    }

    private void OnRollFinished() {
        // JackpotRoll's event is static, so rolls of other screens are ignored.
        if (currentState != GameState.Rolling) { return; }
        currentState = GameState.Result;

        bool win = roll.WinningPlayer == 0;
        Analytics.LogCasino("SkinsJackpot", win);

        if (win) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("SkinsJackpot.Win"), Util.GetFormattedMoney(bank));
            SceneManager.Instance.GetActiveSceneDialogManager().ShowMultipleItems(allItems);
        }
        else {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("SkinsJackpot.Lost"), Util.GetFormattedMoney(currentBet));
        }
    }
    #endregion Methods
}
