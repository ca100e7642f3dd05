/*
 * Runs a timed bot reward that fills over 300 counted units of session time and pays money scaled
 * by the "pu_botactive" upgrade value. Init must run first: it caches the upgrade, loads the
 * baseline (timeDiff) and carried time (savedTime) from PlayerPrefs, and draws the locked or
 * unlocked view. OnUpdate then recomputes the count from the live session duration until the cap
 * is reached. OnClaimClicked pays out and resets the baseline, and OnHide stores that baseline.
 */
using I2.Loc;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BotActive : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectProg;
    [SerializeField]
    private Text claimText, textProg;

    [SerializeField]
    private GameObject locked;
    [SerializeField]
    private Text textLocked;

    [SerializeField]
    private GameObject unlocked;

    private UpgradeItem upgrade;
    private bool isUnlocked;

    private float upgradeValue;
    private float currValue;
    private bool bUpdate;

    /// <summary>
    /// The elapsed count is always derived as session duration + savedTime - timeDiff, so timeDiff
    /// acts as the session moment the current cycle started.
    /// </summary>
    private int timeDiff, currentTimeCount, savedTime;

    public const string KEY_TIME = "bot_acttim";
    public const string KEY_SAVEDTIME = "bot_actsav";
    private const string KEY_LOCKED = "bot_actlock";

    public void Init()
    {
        upgrade = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_botactive");
        isUnlocked = upgrade.IsUnlocked();
        unlocked.SetActive(isUnlocked);
        locked.SetActive(!isUnlocked);

        if (isUnlocked)
        {
            upgradeValue = upgrade.GetCurrentValue();
            savedTime = PlayerPrefs.GetInt(KEY_SAVEDTIME);
            // The flag defaults to 1, so on the first unlocked Init the current session duration
            // becomes the baseline and is persisted. Later calls reuse the stored baseline instead
            // of restarting the cycle.
            if (PlayerPrefs.GetInt(KEY_LOCKED, 1) == 1)
            {
                timeDiff = Singleton<PlayerData>.Instance.SessionInfo.GetCurrentSessionDuration();
                PlayerPrefs.SetInt(KEY_TIME, timeDiff);
                PlayerPrefs.SetInt(KEY_LOCKED, 0);
            }
            else
            {
                timeDiff = PlayerPrefs.GetInt(KEY_TIME);
            }
            // Example: duration 500, savedTime 0, timeDiff 350 gives 150. With an upgrade value of
            // 0.02 that is worth 3, and the text shows 02:30.
            currentTimeCount = Singleton<PlayerData>.Instance.SessionInfo.GetCurrentSessionDuration() + savedTime - timeDiff;
            if (currentTimeCount > 300)
            {
                currentTimeCount = 300;
            }
            currValue = currentTimeCount * upgradeValue;
            // Refreshing stops once the cap is already reached at Init, because the count can no
            // longer grow.
            bUpdate = currentTimeCount < 300;
            SetUI();
        }
        else
        {
            textLocked.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.BotActive).unlockLevel));
        }
    }

    public void OnUpdate()
    {
        if (isUnlocked && bUpdate)
        {
            // Unlike Init, this does not clamp at 300. It only turns refreshing off once the count
            // reaches or passes 300.
            currentTimeCount = Singleton<PlayerData>.Instance.SessionInfo.GetCurrentSessionDuration() + savedTime - timeDiff;
            currValue = currentTimeCount * upgradeValue;
            if (currentTimeCount >= 300)
            {
                bUpdate = false;
            }
            SetUI();
        }
    }

    public void OnHide()
    {
        PlayerPrefs.SetInt(KEY_TIME, timeDiff);
    }

    private string GetTime()
    {
        // Only the Minutes and Seconds components are read. At a count of 240 the remaining 60
        // seconds become 1 minute 0 seconds, so the text shows "01:00".
        var timeLeft = TimeSpan.FromSeconds(300 - currentTimeCount);
        if (timeLeft.Minutes <= 0 && timeLeft.Seconds <= 0)
        {
            return LocalizationManager.GetTranslation("Bot.ClaimReward");
        }
        else
        {
            return string.Format("{0:00}:{1:00}", timeLeft.Minutes, timeLeft.Seconds);
        }
    }

    public void OnClaimClicked()
    {
        // Pays whatever has accrued so far, with no check against the 300 cap.
        Singleton<PlayerData>.Instance.ChangeMoney(currValue, PlayerData.MoneyTypeEarn.BotActive);
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        ClicksTextController.Instance.ShowTextPointerPos(Util.GetFormattedMoney(currValue), ClicksTextController.COLOR_MONEY);
        savedTime = 0;
        PlayerPrefs.SetInt(KEY_SAVEDTIME, savedTime);
        // Moving the baseline to now makes the next count 0 (now + 0 - now), so currValue drops to
        // 0 and a new cycle starts.
        timeDiff = Singleton<PlayerData>.Instance.SessionInfo.GetCurrentSessionDuration();
        PlayerPrefs.SetInt(KEY_TIME, timeDiff);
        currentTimeCount = Singleton<PlayerData>.Instance.SessionInfo.GetCurrentSessionDuration() + savedTime - timeDiff;
        currValue = currentTimeCount * upgradeValue;
        bUpdate = true;
        SetUI();
    }

    private void SetUI()
    {
        // The bar grows linearly to 250 wide at the cap. A count of 150 gives 125, tweened over
        // 0.05 seconds.
        rectProg.DOSizeDelta(new Vector2(250.0f * (currentTimeCount / 300.0f), rectProg.sizeDelta.y), 0.05f);
        textProg.text = GetTime();
        claimText.text = Util.GetFormattedMoney(currValue);
    }
}
