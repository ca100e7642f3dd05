/*
 * Runs a 15-slot roulette against the player's coin balance. The player sets currentBet, which is
 * clamped to the balance and capped at 500000. OnBetClicked draws the result, starts the wheel
 * animation, and settles coins, stats and quests right away, before the animation ends.
 * OnRollFinished then shows a win or loss popup, refreshes the balance text and clears
 * isInProgress. Until then, that flag blocks bets, bet changes, back navigation and chip buying.
 * Any click on the bet panel first closes an open popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class RouletteScreen : BaseScreen {

    #region Fields 
    [SerializeField]
    private RouletteController roulette;
    [SerializeField]
    private Text textBet;
    [SerializeField]
    private Text textInfo;
    [SerializeField]
    private Image imgPopup;
    [SerializeField]
    private Text textPopupHeader;
    [SerializeField]
    private Text textPopupValue;

    private int currentBet;
    private int win;
    /// <summary>
    /// Local y positions of the popup header for the loss and win layouts.
    /// </summary>
    private static float yPosLose = -52.5f;
    private static float yPosWin = -22f;

    public static bool isInProgress;
    private bool isPopup;
    #endregion Fields

    #region Methods
    protected override string GetTitle() {
        return "Roulette";
    }

    protected override void Init() {
        roulette.Init();
        currentBet = 0;
        win = 0;
        isInProgress = false;
        SetText();

        textInfo.text = string.Empty;

        SetPopup(false, -1);
    }

    public override bool OnBackPressed() {
        if (isInProgress) { return false; }

        return true;
    }

    /// <summary>
    /// A win of 0 or more shows the win popup with that value, and a negative one shows the loss
    /// popup without a value. Callers pass the net profit or -1.
    /// </summary>
    private void SetPopup(bool enable, int win) {
        imgPopup.enabled = enable;
        textPopupHeader.enabled = enable;
        textPopupValue.enabled = enable;
        isPopup = enable;

        if (enable) {
            if (win >= 0) {
                imgPopup.sprite = ResourcesManager.Instance.GetRoulettePopup(true);
                imgPopup.SetNativeSize();
                textPopupHeader.text = LocalizationManager.GetTranslation("Roulette.Win");
                textPopupHeader.rectTransform.anchoredPosition = new Vector2(textPopupHeader.rectTransform.anchoredPosition.x, yPosWin);
                textPopupValue.text = Util.GetFormattedCoins(win);
                textPopupHeader.color = Util.COLOR_TEXT_YELLOW;
            }
            else {
                imgPopup.sprite = ResourcesManager.Instance.GetRoulettePopup(false);
                imgPopup.SetNativeSize();
                textPopupValue.enabled = false;
                textPopupHeader.text = LocalizationManager.GetTranslation("Roulette.Lost");
                textPopupHeader.rectTransform.anchoredPosition = new Vector2(textPopupHeader.rectTransform.anchoredPosition.x, yPosLose);
                textPopupHeader.color = Util.COLOR_TEXT_GREY;
            }

            // The popup grows from zero to full size over 0.25s, with an ease that overshoots
            // slightly.
            imgPopup.rectTransform.localScale = Vector3.zero;
            imgPopup.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        }
    }

    public void OnBetClicked(int type) {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            return;
        }

        if (currentBet == 0) {
            textInfo.text = LocalizationManager.GetTranslation("Roulette.BetChip");
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            return;
        }
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        isInProgress = true;
        textInfo.text = LocalizationManager.GetTranslation("Roulette.Rolling");
        // Integer Random.Range excludes 15, so the result is 0 to 14.
        int result = Random.Range(0, 15);
        PlayerData.Instance.Stats.ChangeValue((int)StatsList.RouletteSpins, 1);

        roulette.Roll(result, OnRollFinished);

        // type 0 - 0 (x14 mult)
        // type 1 - 1,3,5,7,9,11,13 (x2 mult)
        // type 2 - 2,4,6,8,10,12 (x2 mult)
        if (type == 0 && result == 0) {
            // The 0 slot pays 14 times the stake: a 100 bet wins 1400, a net gain of 1300.
            win = currentBet * 14;
            PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.Roulette0, 1);
        }
        else if (type == 1 && result % 2 == 1) {
            win = currentBet * 2;
            PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.RouletteRed, 1);
        }
        else if (type == 2 && result % 2 == 0 && result > 0) {
            win = currentBet * 2;
            PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.RouletteBlue, 1);
        }
        else {
            win = 0;
        }

        if (win > 0) {
            Analytics.LogCasino("Roulette", true);

            // win includes the returned stake, so only the net change is applied: a 100 bet on
            // type 1 adds 100.
            PlayerData.Instance.ChangeCoins(win - currentBet, false);
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.RouletteWon, win - currentBet);
        }
        else {
            Analytics.LogCasino("Roulette", false);

            PlayerData.Instance.ChangeCoins(-currentBet, false);
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.RouletteLost, currentBet);
            // After a loss the same bet may exceed the new balance, so it is clamped and redrawn.
            if (currentBet > PlayerData.Instance.CoinsValue) {
                currentBet = PlayerData.Instance.CoinsValue;
                SetText();
            }
        }

        PlayerData.Instance.Quests.CheckProgress(QuestTemplate.Type.RouletteSpins, 1);
    }

    private void OnRollFinished() {
        if (win > 0) {
            textInfo.text = string.Empty;
            // The popup shows the net profit, not the gross payout.
            SetPopup(true, win - currentBet);
        }
        else {
            textInfo.text = string.Empty;
            SetPopup(true, -1);
        }
        PlayerData.Instance.UpdateCoinsBalanceText();
        
        // win is cleared so a later bet starts from no payout.
        win = 0;

        isInProgress = false;
    }

    public void OnPlusClicked(int count) {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        currentBet += count;
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet > 500000) {
            currentBet = 500000;
            textInfo.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
        }

        SetText();
    }

    public void OnClearClicked() {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        currentBet = 0;
        SetText();
    }

    public void OnHalfClicked() {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        // Integer halving truncates: 7 becomes 3, and 1 becomes 0.
        currentBet /= 2;

        SetText();
    }

    public void OnMaxClicked() {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        currentBet = PlayerData.Instance.CoinsValue;
        if (currentBet > 500000) {
            currentBet = 500000;
            textInfo.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
        }

        SetText();
    }

    public void Onx2Clicked() {
        if (isPopup) {
            SetPopup(false, -1);
        }

        if (isInProgress) { return; }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        
        currentBet *= 2;
        if (currentBet > PlayerData.Instance.CoinsValue) {
            currentBet = PlayerData.Instance.CoinsValue;
        }

        if (currentBet > 500000) {
            currentBet = 500000;
            textInfo.text = string.Format(LocalizationManager.GetTranslation("Roulette.MaxBet"), Util.GetFormattedCoins(500000));
        }

        SetText();
    }

    private void SetText() {
        textBet.text = Util.GetFormattedCoins(currentBet);
    }

    public void OnBuyChipsClicked() {
        if (isInProgress) { return; }

        SceneManager.Instance.GetActiveSceneDialogManager().ShowBuyChipsDialog();
    }
    #endregion Methods
}
