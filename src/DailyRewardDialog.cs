using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the daily gift of the current day. When the wait is over the button claims it through
/// PlayerDailyReward, which pays the money and tells the daily icons; before that the button shows
/// the time left and only closes the dialog.
/// </summary>
public class DailyRewardDialog : Dialog
{
    [SerializeField]
    private Image imgGift;
    [SerializeField]
    private Text textDay;
    [SerializeField]
    private Text textReward;
    [SerializeField]
    private Text textButton;
    [SerializeField]
    private Image imgButton;

    private bool canClaim;

    public void Init()
    {
        PlayerDailyReward daily = Singleton<PlayerData>.Instance.DailyReward;
        float progress = daily.FloatToClaim();
        canClaim = progress >= 1f;

        imgGift.sprite = Singleton<ResourcesManager>.Instance.GetDailyGiftSprite(daily.Day);
        imgGift.SetNativeSize();
        // Days are shown from 1.
        textDay.text = string.Format(LocalizationManager.GetTranslation("Daily.Day"), daily.Day + 1);
        textReward.text = Util.GetFormattedMoney(PlayerDailyReward.REWARDS[daily.Day]);

        if (canClaim)
        {
            Util.SetButtonColor(Util.COLOR_BUTTON_GREEN, textButton, imgButton);
            textButton.text = LocalizationManager.GetTranslation("Common.Claim");
        }
        else
        {
            // The progress is the share of the 24 h wait already passed, so 0.75 leaves 06:00.
            TimeSpan left = TimeSpan.FromHours((1f - progress) * 24f);
            Util.SetButtonColor(Util.COLOR_BUTTON_RED, textButton, imgButton);
            textButton.text = string.Format(LocalizationManager.GetTranslation("Daily.Wait"), string.Format("{0:D2}:{1:D2}", (int)left.TotalHours, left.Minutes));
        }
    }

    protected override void OnBackPressedInternal()
    {
        Hide();
    }

    public void OnClaimPressed()
    {
        if (!stateActive)
            return;

        if (!canClaim)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
            Hide();
            return;
        }

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        float reward = Singleton<PlayerData>.Instance.DailyReward.Claim();
        Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(reward), ClicksTextController.COLOR_MONEY);
        Hide();
    }
}
