/*
 * Simulates a jackpot pot game against bots. The player sets currentBet with the plus, half,
 * double, max and clear handlers. OnPlaceBetPressed adds it to the pot and starts the StartJackpot
 * coroutine. That coroutine adds 2 to 8 bot bets one second apart, hands the bets and bank to
 * JackpotRoll, settles coins at once and starts the roll. Pressing the button again before rolling
 * cancels the round for a penalty. OnRollFinished clears the lock flags, shows the result and
 * clamps the bet to the new balance. Slot 0 is always the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class JackpotScreen : BaseScreen {
    #region Fields 
    [SerializeField]
    private JackpotRoll roll;
    [SerializeField]
    private Text textDesc;
    [SerializeField]
    private Text textCurrentBet;
    [SerializeField]
    private Text buttonBet;
    [SerializeField]
    private Image imgButtonBet;
    [SerializeField]
    private Text textPenalty;
    [SerializeField]
    private GameObject goJackpot;
    [SerializeField]
    private Text textLocked;
    [SerializeField]
    private Text textChance;
    [SerializeField]
    private GamblingSideMenu sideMenu;

    /// <summary>
    /// These flags are static, so they are shared by every instance of the screen.
    /// </summary>
    public static bool isInProgress;
    public static bool isRolling;

    private int currentBet;
    private int players;
    private int bank;
    private int totalPlayers;
    private List<int> bets;
    private int penalty;
    #endregion Fields

    #region Methods
    protected override string GetTitle() {
        return "Jackpot";
    }

    /// <summary>
    /// The roll-finished handler is subscribed only while the screen is enabled, so a disabled
    /// screen ignores roll events.
    /// </summary>
    private void OnEnable() {
        JackpotRoll.OnRollFinished += OnRollFinished;
    }

    private void OnDisable() {
        JackpotRoll.OnRollFinished -= OnRollFinished;
    }

    protected override void Init() {
        // When the feature is locked, the game UI is hidden and the text names the rank needed,
        // looked up as "Rank." plus unlockLevel.
        if (GamesConfig.GetFeature(GameFeature.Type.Jackpot).IsUnlocked()) {
            sideMenu.gameObject.SetActive(true);
            goJackpot.SetActive(true);
            textLocked.enabled = false;

            sideMenu.Init(false);

            roll.Init();
            isInProgress = false;
            isRolling = false;
            textDesc.text = LocalizationManager.GetTranslation("Jackpot.PlaceBetMsg");
            textChance.text = 0.ToString("P2");
            currentBet = 0;
            players = 0;
            bank = 0;
            bets = new List<int>();

            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, buttonBet, imgButtonBet);
            buttonBet.text = LocalizationManager.GetTranslation("Jackpot.PlaceBet");
            textPenalty.gameObject.SetActive(false);

            SetText();
        }
        else {
            sideMenu.gameObject.SetActive(false);
            goJackpot.SetActive(false);

            textLocked.enabled = true;
            textLocked.text = string.Format(LocalizationManager.GetTranslation("Jackpot.Locked"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.Jackpot).unlockLevel));
        }
    }

    public override bool OnBackPressed() {
        // Returning false blocks back navigation from the moment a bet is placed until the roll
        // finishes.
        if (isInProgress || isRolling) { return false; }

        return true;
    }

    public void OnBuyChipsClicked() {
        if (isInProgress || isRolling) { return; }

        SceneManager.Instance.GetActiveSceneDialogManager().ShowBuyChipsDialog();
    }

    public void OnPlaceBetPressed() {
        if (isRolling) {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            return;
        }

        if (isInProgress) { // restart 
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

            isInProgress = false;
            // StopCoroutine by name only stops coroutines started with the string overload, which
            // matches StartCoroutine("StartJackpot") below. A restart only gets here before
            // isRolling is set, so no coins have been settled for this round yet.
            StopCoroutine("StartJackpot");

            // apply penalty
            PlayerData.Instance.ChangeCoins(-penalty, true);
            if (currentBet > PlayerData.Instance.CoinsValue) {
                currentBet = PlayerData.Instance.CoinsValue;
            }

            if (currentBet < 0) {
                currentBet = 0;
            }

            if (currentBet > 500000) {
                textDesc.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
                currentBet = 500000;
            }

            roll.Init();
            isInProgress = false;
            isRolling = false;
            textDesc.text = LocalizationManager.GetTranslation("Jackpot.Restarted");
            players = 0;
            bank = 0;
            bets = new List<int>();

            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, buttonBet, imgButtonBet);
            buttonBet.text = LocalizationManager.GetTranslation("Jackpot.PlaceBet");
            textPenalty.gameObject.SetActive(false);
            SetText();
        }
        else {
            if (currentBet == 0) {
                textDesc.text = LocalizationManager.GetTranslation("Roulette.BetChip");
                AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
                return;
            }

            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

            players++;
            sideMenu.Init(false);
            // Integer Random.Range excludes the upper bound, so there are 3 to 9 players including
            // the player, which means 2 to 8 bots.
            totalPlayers = Random.Range(3, 10);
            bets.Add(currentBet);
            bank += currentBet;

            sideMenu.SetBankText(Util.GetFormattedCoins(bank));

            isInProgress = true;
            // The penalty is 5% of the bet, truncated: a bet of 1000 costs 50, and a bet of 19
            // gives 0.95, which truncates to 0 and is raised to 1.
            penalty = (int)(currentBet * 0.05f);   
            if (penalty <= 0) { penalty = 1; } // if someone bets less than 20, then we need to have a minimum penalty

            buttonBet.text = LocalizationManager.GetTranslation("Button.Reset");
            textPenalty.gameObject.SetActive(true);
            textPenalty.text = string.Format(LocalizationManager.GetTranslation("Jackpot.Penalty"), Util.GetFormattedCoins(penalty));
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, buttonBet, imgButtonBet);

            // Started by name so the restart branch can stop it with
            // StopCoroutine("StartJackpot").
            StartCoroutine("StartJackpot");
        }
    }

    /// <summary>
    /// Runs when JackpotRoll raises OnRollFinished. Coins were already settled in StartJackpot, so
    /// this only updates the UI, unlocks input and resets the pot.
    /// </summary>
    private void OnRollFinished() {
        isInProgress = false;
        isRolling = false;

        // The round counts as a win only when the winning slot is 0, the player.
        Analytics.LogCasino("Jackpot", roll.WinningPlayer == 0);

        PlayerData.Instance.UpdateCoinsBalanceText();
        buttonBet.text = LocalizationManager.GetTranslation("Jackpot.PlaceBet");
        textPenalty.gameObject.SetActive(false);
        Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, buttonBet, imgButtonBet);

        if (roll.WinningPlayer == 0) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Jackpot.Win"), Util.GetFormattedCoins(bank));
        }
        else {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Jackpot.Lost"), Util.GetFormattedCoins(currentBet));
        }

        // The balance changed during the round, so the bet is clamped again before the next round.
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet < 0) {
            currentBet = 0;
        }

        if (currentBet > 500000) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
            currentBet = 500000;
        }

        players = 0;
        bank = 0;
        bets.Clear();
        SetText();
    }

    private IEnumerator StartJackpot() {
        // This is integer division, and at this point bank holds only the player's bet, so it
        // shows 100.00%. AddPlayer then lowers it with float division as bots join.
        textChance.text = (currentBet / bank).ToString("P2");
        // One multiplier between 0.8 and 1.2 is drawn per round and scales every bot's bet.
        float botMult = Random.Range(0.8f, 1.2f);

        sideMenu.SetPlayerText(0, Util.GetFormattedCoins(currentBet));
        yield return new WaitForSeconds(1.0f);

        // Bots fill slots 1 to totalPlayers - 1, since slot 0 was set for the player just above.
        for (int i = 0; i < totalPlayers - 1; i++) {
            AddPlayer(botMult, i + 1);
            yield return new WaitForSeconds(1.0f);
        }

        // isRolling is set before coins move, so from here the restart button is rejected and the
        // settlement cannot be cancelled.
        isRolling = true;
        buttonBet.text = LocalizationManager.GetTranslation("Roulette.Rolling");
        textPenalty.gameObject.SetActive(false);
        Util.SetButtonColor(Util.COLOR_BUTTON_RED, buttonBet, imgButtonBet);

        PlayerData.Instance.Stats.ChangeValue((int)StatsList.JackpotPlayed, 1);

        roll.Init();
        roll.InitData(bets, bank);
        // The stake is always deducted, and a win credits the whole bank. The net gain is bank -
        // currentBet, which is the amount added to JackpotWon.
        PlayerData.Instance.ChangeCoins(-currentBet, true);
        if (roll.WinningPlayer == 0) {
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.JackpotWon, bank - currentBet);
            PlayerData.Instance.ChangeCoins(bank, false);
        }
        else {
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.JackpotLost, currentBet);
        }
        // Integer range, so the roll gets 3, 4 or 5.
        roll.Roll(Random.Range(3, 6));
    }

    public void OnPlusClicked(int count) {
        // isInProgress stays true through the roll, so the bet cannot change until OnRollFinished.
        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        currentBet += count;
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet > 500000) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
            currentBet = 500000;
        }
        SetText();
    }

    public void OnClearClicked() {
        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet = 0;
        SetText();
    }

    public void OnHalfClicked() {
        if (isInProgress) { return; }
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        // Integer halving truncates, so 7 becomes 3.
        currentBet /= 2;
        if (currentBet < 0) {
            currentBet = 0;
        }

        SetText();
    }

    public void OnMaxClicked() {
        if (isInProgress) { return; }
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        currentBet = PlayerData.Instance.CoinsValue;
        if (currentBet > 500000) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
            currentBet = 500000;
        }

        if (currentBet < 0) {
            currentBet = 0;
        }

        SetText();
    }

    public void Onx2Clicked() {
        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        
        currentBet *= 2;
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet > 500000) {
            textDesc.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
            currentBet = 500000;
        }

        if (currentBet < 0) {
            currentBet = 0;
        }

        SetText();
    }

    private void SetText() {
        textCurrentBet.text = Util.GetFormattedCoins(currentBet);
    }

    private void AddPlayer(float botMult, int idx) {
        // A bot's base bet is uniform between 10% and 180% of the player's bet, then varied by
        // ±30% and scaled by botMult. A 1000 bet with a 600 base and botMult 1.1 gives 462 to 858,
        // truncated and at least 1.
        int baseBet = (int)Random.Range(currentBet * 0.1f, currentBet * 1.8f);
        int bet = (int)(Random.Range(baseBet * 0.7f, baseBet * 1.3f) * botMult);
        if (bet <= 0) { bet = 1; }
        players++;
        bank += bet;
        bets.Add(bet);

        sideMenu.SetBankText(Util.GetFormattedCoins(bank));
        sideMenu.SetPlayerText(idx, Util.GetFormattedCoins(bet));

        // Float division gives the player's share: 1000 in a 2500 bank shows 40.00%.
        textChance.text = ((float)currentBet / bank).ToString("P2");
    }
    #endregion Methods
}
