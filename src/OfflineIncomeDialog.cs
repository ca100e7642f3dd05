/*
 * Pays out money for the time since the previous session, capped at the current value of the
 * pu_botinact upgrade in minutes. Init computes the capped time, shows it next to the cap as
 * minutes and seconds, and prices it at 0.01 per whole second. The player claims either the plain
 * reward, which back also does, or double the reward after a rewarded ad. The ad button appears
 * only when an ad is ready. Both claims set the session flags, credit the money, broadcast
 * BOT_INACTIVE and hide the dialog.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OfflineIncomeDialog : Dialog
{
    [SerializeField]
    private LocalizationParamsManager textDescParams;
    [SerializeField]
    private GameObject goVideo;
    [SerializeField]
    private Text textClaimBtn;
    [SerializeField]
    private Text textVideoBtn;

    private float reward;

    public void Init()
    {
        int totalSeconds = Singleton<PlayerData>.Instance.SessionInfo.GetSecondsSincePrevSession();
        TimeSpan sessionTime = TimeSpan.FromSeconds(totalSeconds);
        TimeSpan maxSessionTime = TimeSpan.FromMinutes(Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_botinact").GetCurrentValue());

        // Example: 900 seconds away with a 10-minute cap becomes 600 seconds.
        if (sessionTime.TotalSeconds > maxSessionTime.TotalSeconds)
            sessionTime = maxSessionTime;

        // Uses only the Minutes and Seconds parts of each span; the example above shows as
        // 10:00/10:00.
        string minSec = string.Format("{0:D2}:{1:D2}/{2:D2}:{3:D2}", sessionTime.Minutes, sessionTime.Seconds, maxSessionTime.Minutes, maxSessionTime.Seconds);

        // Counts whole seconds only; 600 seconds gives a reward of 6.
        reward = (int)sessionTime.TotalSeconds * 0.01f;
        string rewardStr = Util.GetFormattedMoney(reward);

        textDescParams.SetParameterValue("0", minSec);
        textDescParams.SetParameterValue("1", rewardStr);

        goVideo.SetActive(Singleton<AdsManager>.Instance.IsRewardedReady());

        textClaimBtn.text = LocalizationManager.GetTranslation("Common.Claim") + " " + rewardStr;

        if(goVideo.activeSelf)
            textVideoBtn.text = LocalizationManager.GetTranslation("Common.Claim") + " " + Util.GetFormattedMoney(reward * 2);
    }

    /// <summary>
    /// Backing out claims the plain reward rather than discarding it.
    /// </summary>
    protected override void OnBackPressedInternal()
    {
        OnClaimPressed();
    }

    public void OnClaimPressed()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        Singleton<PlayerData>.Instance.SessionInfo.IsBotInactiveClaimed = true;
        Singleton<PlayerData>.Instance.SessionInfo.ShowDialogBotInactive = false;
        Singleton<PlayerData>.Instance.ChangeMoney(reward, PlayerData.MoneyTypeEarn.BotInactive);
        Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(reward), ClicksTextController.COLOR_MONEY);

        EventManager.Broadcast(EVENT.BOT_INACTIVE);
        Hide();
    }

    public void OnClaimVideoPressed()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        // The payout runs only inside the completion delegate; if it isn't called, nothing is paid
        // and the dialog stays open.
        Singleton<AdsManager>.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.OfflineIncome, delegate ()
        {
            Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.OfflineIncome);

            Singleton<PlayerData>.Instance.SessionInfo.IsBotInactiveClaimed = true;
            Singleton<PlayerData>.Instance.SessionInfo.ShowDialogBotInactive = false;
            Singleton<PlayerData>.Instance.ChangeMoney(reward * 2, PlayerData.MoneyTypeEarn.BotInactive);
            Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(reward * 2), ClicksTextController.COLOR_MONEY);

            EventManager.Broadcast(EVENT.BOT_INACTIVE);
            Hide();
        });
    }
}
