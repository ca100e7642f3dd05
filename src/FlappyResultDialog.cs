/*
 * Shows the coins and money from a flappy round and lets the player restart, return to the game
 * scene, or watch a rewarded ad for a money bonus. Init stores the money and fills the texts. The
 * ad callback credits that money and hides the bonus block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

public class FlappyResultDialog : Dialog {

    [SerializeField]
    private Text textCoins;

    [SerializeField]
    private Text textMoney;

    [SerializeField]
    private GameObject goMoney;

    [SerializeField]
    private LocalizationParamsManager textButtonVideoParam;

    private float money;

    /// <summary>
    /// Back and Reset both reinitialize the flappy game before hiding, so the player stays in the
    /// flappy scene.
    /// </summary>
    protected override void OnBackPressedInternal() {
        FlappySceneManager.Instance.InitGame();
        Hide();
    }

    public void Init(int coins, float money) {
        this.money = money;
        textCoins.text = "x" + coins;
        textMoney.text = Util.GetFormattedMoney(money);
        Analytics.LogFlappy(coins, money);
        // Offline, the bonus block is hidden. Online, it shows only when coins > 0, and the button
        // label's parameter "0" is set to the formatted amount.
        if (InternetReachabilityWrapper.Instance.GetState() != InternetReachabilityWrapper.State.Online) {
            goMoney.SetActive(false);
        } else {
            goMoney.SetActive(coins > 0);
            textButtonVideoParam.SetParameterValue("0", Util.GetFormattedMoney(money), true);
        }
    }

    public void OnMenuClicked() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        SceneManager.Instance.LoadSceneLoading(SceneManager.SCENE_GAME);
        Hide();
    }

    public void OnResetClicked() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        OnBackPressedInternal();
    }

    public void OnRewardClicked() {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);
        // On completion this credits the money once more, shows twice the amount in the label, and
        // hides the block so this result's bonus cannot be taken again.
        AdsManager.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.BoostFlappy, () => {
            Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.BoostFlappy);
            PlayerData.Instance.Stats.ChangeValue((int)StatsList.VideoAll, 1);
            PlayerData.Instance.ChangeMoney(money, PlayerData.MoneyTypeEarn.Flappy);
            textMoney.text = Util.GetFormattedMoney(money * 2);
            ClicksTextController.Instance.ShowTextPointerPos(Util.GetFormattedMoney(money), ClicksTextController.COLOR_MONEY);
            goMoney.SetActive(false);
        });
    }
}
