using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Crash: the chip bet is taken when the round starts, then a multiplier rises from 1.00 each frame
/// until a random crash point. Cashing out before the crash pays bet × multiplier; the crash loses
/// the bet.
/// </summary>
public class CrashScreen : BaseScreen {

    public enum GameState {
        Idle,
        Running
    }

    #region Fields
    [SerializeField]
    private Text textBet;
    [SerializeField]
    private Text textInfo;
    [SerializeField]
    private Text textMultiplier;
    [SerializeField]
    private Text textButton;
    [SerializeField]
    private Image imgButton;
    [SerializeField]
    private GameObject goCrash;
    [SerializeField]
    private Text textLocked;

    /// <summary>
    /// Static so BaseSceneManager and MainMenuController can block navigation while a round runs.
    /// </summary>
    public static GameState gameState;

    private int currentBet;
    private float multiplier;
    private float crashPoint;

    /// <summary>
    /// Growth per second, relative to the current value, so 1.00 reaches 2.00 in about 4.6 s.
    /// </summary>
    private const float GROWTH = 0.15f;
    private const float MAX_CRASH = 100f;
    #endregion Fields

    #region Methods
    protected override void Init() {
        if (GamesConfig.GetFeature(GameFeature.Type.Crash).IsUnlocked()) {
            goCrash.SetActive(true);
            textLocked.enabled = false;

            gameState = GameState.Idle;
            currentBet = 0;
            multiplier = 1f;
            textInfo.text = string.Empty;
            SetMultiplierText();
            SetButton();
            SetText();
        }
        else {
            goCrash.SetActive(false);

            textLocked.enabled = true;
            textLocked.text = string.Format(LocalizationManager.GetTranslation("Crash.Locked"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.Crash).unlockLevel));
        }
    }

    public override bool OnBackPressed() {
        if (gameState != GameState.Idle) { return false; }

        return true;
    }

    /// <summary>
    /// The play button starts a round when idle and cashes out while the multiplier is rising.
    /// </summary>
    public void OnPlayClicked() {
        if (gameState == GameState.Running) {
            CashOut();
            return;
        }

        if (currentBet == 0) {
            textInfo.text = LocalizationManager.GetTranslation("Roulette.BetChip");
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        // The crash point is chosen before the round starts. 0.99 / (1 - r) gives 1.00 about 1%
        // of the time, 2.00 about half the time and 10.00 about a tenth of the time.
        float r = Random.Range(0f, 1f);
        crashPoint = r >= 0.99f ? MAX_CRASH : Mathf.Clamp(0.99f / (1f - r), 1f, MAX_CRASH);
        multiplier = 1f;

        PlayerData.Instance.ChangeCoins(-currentBet);
        PlayerData.Instance.Stats.ChangeValue((int)StatsList.CrashPlayed, 1);

        gameState = GameState.Running;
        textInfo.text = string.Empty;
        SetMultiplierText();
        SetButton();
    }

    public override void OnUpdate() {
        if (gameState != GameState.Running) { return; }

        multiplier += multiplier * GROWTH * Time.deltaTime;

        if (multiplier >= crashPoint) {
            multiplier = crashPoint;
            Crash();
        }
        SetMultiplierText();
    }

    private void CashOut() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        gameState = GameState.Idle;

        // The payout is truncated to whole chips: a bet of 100 at 1.57 pays 157.
        int win = (int)(currentBet * multiplier);
        Analytics.LogCasino("Crash", true);
        PlayerData.Instance.ChangeCoins(win);
        PlayerData.Instance.Stats.ChangeValue((int)StatsList.CrashWon, win - currentBet);

        textInfo.text = string.Format(LocalizationManager.GetTranslation("Crash.Win"), Util.GetFormattedCoins(win));
        SetButton();
    }

    private void Crash() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
        gameState = GameState.Idle;

        Analytics.LogCasino("Crash", false);
        PlayerData.Instance.Stats.ChangeValue((int)StatsList.CrashLost, currentBet);

        textInfo.text = string.Format(LocalizationManager.GetTranslation("Crash.Lost"), multiplier.ToString("0.00"));

        // After a loss the remaining balance may be below the bet, so the bet is clamped to it.
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
            SetText();
        }
        SetButton();
    }

    private void SetMultiplierText() {
        textMultiplier.text = multiplier.ToString("0.00") + "x";
    }

    /// <summary>
    /// Green "Bet" while idle, red "Cash out" with the current payout while running.
    /// </summary>
    private void SetButton() {
        if (gameState == GameState.Running) {
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
            textButton.text = LocalizationManager.GetTranslation("Crash.CashOut");
        }
        else {
            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
            textButton.text = LocalizationManager.GetTranslation("Crash.Bet");
        }
    }

    public void OnPlusClicked(int count) {
        if (gameState != GameState.Idle) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        currentBet += count;
        ClampBet();
        SetText();
    }

    public void OnClearClicked() {
        if (gameState != GameState.Idle) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet = 0;
        SetText();
    }

    public void OnHalfClicked() {
        if (gameState != GameState.Idle) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet /= 2;
        SetText();
    }

    public void OnMaxClicked() {
        if (gameState != GameState.Idle) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet = PlayerData.Instance.CoinsValue;
        ClampBet();
        SetText();
    }

    public void Onx2Clicked() {
        if (gameState != GameState.Idle) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet *= 2;
        ClampBet();
        SetText();
    }

    /// <summary>
    /// Same limits as the roulette: the balance, then the 500000 cap.
    /// </summary>
    private void ClampBet() {
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet > 500000) {
            currentBet = 500000;
            textInfo.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
        }
    }

    private void SetText() {
        textBet.text = Util.GetFormattedCoins(currentBet);
    }

    public void OnBuyChipsClicked() {
        if (gameState != GameState.Idle) { return; }

        SceneManager.Instance.GetActiveSceneDialogManager().ShowBuyChipsDialog();
    }
    #endregion Methods
}
