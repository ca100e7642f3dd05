/*
 * Shows the outcome of a defuse level and handles claiming money, retrying or moving on, and a
 * rewarded-ad bonus after failure. Init records success, the money and whether a defuse boost is
 * available, then fills the win or loss layout. On a win, the menu button claims the money and
 * switches the dialog into a loss-style layout, so a second press loads the game scene. Next
 * starts the level in nextLevel. Each button handler returns at once unless stateActive is set.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class GameResultDialog : Dialog {

    [SerializeField]
    private Text textTitle;

    [SerializeField]
    private Text textMessage;

    [SerializeField]
    private Text textMessageTotal;

    [SerializeField]
    private Text textBtnNext;

    [SerializeField]
    private Text textBtnMenu;

    [SerializeField]
    private GameObject goVideo;

    [SerializeField]
    private Text textVideo;

    /// <summary>
    /// Level that Next starts: level + 1 after a win, 1 after a loss or after a win's money has
    /// been claimed.
    /// </summary>
    private int nextLevel;
    private bool isSuccess;
    private float money;

    /// <summary>
    /// Read once in Init; when true, the claim and the video reward each credit the money twice.
    /// </summary>
    private bool isBoostActive;

    protected override void OnBackPressedInternal() {
        OnMenuClicked();
    }

    public void Init(bool success, int level, string targetNumber, double time, float points, float totalPoints, float money) {
        isSuccess = success;
        isBoostActive = PlayerData.Instance.Boosts.IsAvailableDefuse();
        this.money = money;
        if (success) {
            nextLevel = level + 1;
            textTitle.text = LocalizationManager.GetTranslation("LevelCompleted");
            textMessage.text = level.ToString() + "\n" + targetNumber + "\n" + time.ToString("N2") + "sec.\n" + points.ToString("N0");
            textMessageTotal.text = totalPoints.ToString("N0");
            if (goVideo.activeSelf)
                goVideo.gameObject.SetActive(false);
            textBtnNext.text = LocalizationManager.GetTranslation("LevelNext").ToUpper();
            textBtnMenu.text = LocalizationManager.GetTranslation("Common.Claim") + " " + Util.GetFormattedMoney(money);
            if (isBoostActive)
                textBtnMenu.text += " x2";
        } else {
            // One boost charge is spent on failing any level above 1.
            if (isBoostActive && level > 1)
                PlayerData.Instance.Boosts.ChangeDefuse(-1);
            nextLevel = 1;
            textTitle.text = LocalizationManager.GetTranslation("LevelFailed");
            textMessage.text = level.ToString() + "\n" + targetNumber + "\n-\n" + points.ToString("N0");
            textMessageTotal.text = totalPoints.ToString("N0");
            // Above level 1 the video bonus is offered when online. A level 1 failure instead logs
            // level 1 with zero money and shows no video.
            if (level > 1) {
                if (InternetReachabilityWrapper.Instance.GetState() != InternetReachabilityWrapper.State.Online) {
                    goVideo.gameObject.SetActive(false);
                } else {
                    if (!goVideo.activeSelf)
                        goVideo.gameObject.SetActive(true);
                    textVideo.text = LocalizationManager.GetTranslation("Common.Claim") + " " + Util.GetFormattedMoney(money);
                }
                if (isBoostActive)
                    textVideo.text += " x2";
            } else {
                Analytics.LogDefuse(1, 0);
                if (goVideo.activeSelf)
                    goVideo.gameObject.SetActive(false);
            }
            textBtnMenu.text = LocalizationManager.GetTranslation("Button.BackToMenu");
            textBtnNext.text = LocalizationManager.GetTranslation("Button.TryAgain");
        }
    }

    public void OnMenuClicked() {
        if (!stateActive)
            return;
        // Claim path: credit the money, credit it again and spend one charge if boosted, and show
        // the amount at the pointer. It then rewrites the buttons as for a failure and resets
        // nextLevel to 1, so the next Menu press loads the game scene and Next restarts at level
        // 1.
        if (isSuccess) {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            PlayerData.Instance.ChangeMoney(money, PlayerData.MoneyTypeEarn.Defuse);
            if (isBoostActive) {
                PlayerData.Instance.ChangeMoney(money, PlayerData.MoneyTypeEarn.Defuse);
                PlayerData.Instance.Boosts.ChangeDefuse(-1);
                ClicksTextController.Instance.ShowTextPointerPos(Util.GetFormattedMoney(money) + " x2", ClicksTextController.COLOR_MONEY);
            } else {
                ClicksTextController.Instance.ShowTextPointerPos(Util.GetFormattedMoney(money), ClicksTextController.COLOR_MONEY);
            }
            isSuccess = false;
            textBtnMenu.text = LocalizationManager.GetTranslation("Button.BackToMenu");
            textBtnNext.text = LocalizationManager.GetTranslation("Button.TryAgain");
            // nextLevel - 1 is the level just won; for example, winning level 5 set nextLevel to
            // 6, so 5 is logged with the money.
            Analytics.LogDefuse(nextLevel - 1, money);
            nextLevel = 1;
        } else {
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
            SceneManager.Instance.LoadSceneLoading(SceneManager.SCENE_GAME);
        }
    }

    public void OnNextClicked() {
        if (!stateActive)
            return;
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        DefuseSceneManager.Instance.StartDefuse(nextLevel);
        Hide();
    }

    public void OnVideoClicked() {
        if (!stateActive)
            return;
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        // The callback credits the money, twice if boosted, and hides the video button so the
        // bonus pays once per result.
        AdsManager.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.BoostDefuse, () => {
            Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.BoostDefuse);
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.VideoAll, 1);
            PlayerData.Instance.ChangeMoney(money, PlayerData.MoneyTypeEarn.Defuse);
            if (isBoostActive)
                PlayerData.Instance.ChangeMoney(money, PlayerData.MoneyTypeEarn.Defuse);
            goVideo.gameObject.SetActive(false);
        });
    }
}
