/*
 * Offers a one-time reward for the time passed since the previous session, capped by the
 * "pu_botinact" upgrade value in minutes. Init caches the unlock state, builds the view and
 * subscribes OnReinit to EVENT.BOT_INACTIVE. OnHide removes that handler, so each Init should be
 * paired with an OnHide. InitUnlocked computes the reward and shows or hides the claim button.
 * OnClaimPressed pays the reward, marks it claimed in SessionInfo and redraws.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BotInactive : MonoBehaviour
{
    [SerializeField]
    private Text claimText;
    [SerializeField]
    private Text textClaimDesc;

    [SerializeField]
    private GameObject locked;
    [SerializeField]
    private GameObject unlocked;

    [SerializeField]
    private GameObject btnClaim;
    [SerializeField]
    private Text textLocked;

    private UpgradeItem upgrade;
    private bool isUnlocked;

    private float reward;

    public void Init()
    {
        upgrade = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_botinact");
        isUnlocked = upgrade.IsUnlocked();
        unlocked.SetActive(isUnlocked);
        locked.SetActive(!isUnlocked);
        if (isUnlocked)
        {
            InitUnlocked();
        }
        else
        {
            textLocked.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.BotInactive).unlockLevel));
        }
        EventManager.AddHandler(EVENT.BOT_INACTIVE, OnReinit);
    }

    public void OnHide()
    {
        EventManager.RemoveHandler(EVENT.BOT_INACTIVE, OnReinit);
    }

    /// <summary>
    /// Reuses the isUnlocked value cached by Init and does not query the upgrade again.
    /// </summary>
    private void OnReinit()
    {
        if (isUnlocked)
        {
            InitUnlocked();
        }
        else
        {
            textLocked.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.BotInactive).unlockLevel));
        }
    }

    private void InitUnlocked()
    {
        int lastSessionTime = Singleton<PlayerData>.Instance.SessionInfo.GetSecondsSincePrevSession();
        // The claim is offered only while SessionInfo says it is unclaimed and some time has
        // passed. Zero or negative elapsed time hides the button.
        if (!Singleton<PlayerData>.Instance.SessionInfo.IsBotInactiveClaimed && lastSessionTime > 0)
        {
            textClaimDesc.enabled = true;
            btnClaim.gameObject.SetActive(true);
            TimeSpan sessionTime = TimeSpan.FromSeconds(lastSessionTime), maxSessionTime = TimeSpan.FromMinutes(Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_botinact").GetCurrentValue());
            // Example: an upgrade value of 30 allows 1800 seconds. Being away for 2700 seconds is
            // capped to 1800, so the text reads "30:00/30:00" and the reward is 18.
            if (sessionTime.TotalSeconds > maxSessionTime.TotalSeconds)
            {
                sessionTime = maxSessionTime;
            }
            string desc = string.Format("{0:D2}:{1:D2}/{2:D2}:{3:D2}", sessionTime.Minutes, sessionTime.Seconds, maxSessionTime.Minutes, maxSessionTime.Seconds);
            // Pays 0.01 per whole elapsed second. Fractions are dropped by the int cast.
            reward = ((int)sessionTime.TotalSeconds) * 0.01f;
            string rewardText = Util.GetFormattedMoney(reward);
            textClaimDesc.text = string.Format(LocalizationManager.GetTranslation("Bot.Inactive.Text"), desc, rewardText);
            claimText.text = LocalizationManager.GetTranslation("Button.Claim") + " " + rewardText;
        }
        else
        {
            btnClaim.gameObject.SetActive(false);
            textClaimDesc.enabled = false;
        }
    }

    public void OnClaimPressed()
    {
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        Singleton<PlayerData>.Instance.ChangeMoney(reward, PlayerData.MoneyTypeEarn.BotInactive);
        ClicksTextController.Instance.ShowTextPointerPos(Util.GetFormattedMoney(reward), ClicksTextController.COLOR_MONEY);
        // Setting the flag before InitUnlocked makes the redraw take the else branch, which hides
        // the claim button so the same reward cannot be claimed again.
        Singleton<PlayerData>.Instance.SessionInfo.IsBotInactiveClaimed = true;
        InitUnlocked();
    }
}
