/*
 * Runs the lucky wheel screen. It shows the reward range for each prize and spins the wheel, which
 * is paid for by a one-time free spin, a stored free spin or a rewarded video. InitRewards reads
 * the current upgrade values that are later passed to LuckyWheel.RewardItem. OnSpin picks the
 * reward first, then tweens the wheel to it. The static IsInProgress flag blocks a second spin or
 * the boosts dialog until the tween completes. CheckActiveBoosts shows or hides the boosts panel
 * whenever the screen opens and again after each spin.
 */
using I2.Loc;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdsScreen : BaseScreen
{
    [SerializeField] RectTransform imgWheel;
    [SerializeField] ActiveBoostsPanel activeBoostsPanel;
    [SerializeField] Text textSpin;
    [SerializeField] GameObject goIconVideo;
    [SerializeField] Image imgBg;

    [SerializeField] Text textCaseReward;
    [SerializeField] Text textMoneyReward;
    [SerializeField] Text textGamesReward;
    [SerializeField] Text textXpReward;
    [SerializeField] Text textSkinReward;

    LuckyWheel luckyWheel;
    /// <summary>
    /// Static, so other code can see that a spin is under way. Init clears it, which allows a new
    /// spin after the screen reopens.
    /// </summary>
    public static bool IsInProgress;

    bool isFirstSpin;
    float[] caseReward;
    float[] skinReward;
    float moneyReward;
    int xpReward;
    int gameReward;

    /// <summary>
    /// The PlayerPrefs key under which the one-time free spin is recorded as used.
    /// </summary>
    const string KEY_FIRSTTIME = "ke_lcwhlfrc";

    protected override string GetTitle()
    {
        return "Lucky Wheel";
    }

    protected override void Init()
    {
        imgBg.gameObject.SetActive(true);
        // The background starts fully transparent and fades to opaque over 0.8 s each time the
        // screen opens.
        imgBg.color = Util.SetAlpha(imgBg, 0);
        imgBg.DOFade(1, 0.8f);
        imgWheel.rotation = Quaternion.identity;
        // The wheel object is created once and reused on later openings of the screen.
        if (luckyWheel == null)
            this.luckyWheel = new LuckyWheel();
        IsInProgress = false;

        CheckActiveBoosts(false); 

        // A missing key reads as 1, so a fresh install gets the first free spin.
        isFirstSpin = PlayerPrefs.GetInt(KEY_FIRSTTIME, 1) == 1;

        SetSpinButton();
            
        InitRewards(); 
    }

    /// <summary>
    /// Reads the prize amounts from the player's upgrades. Case and skin prizes are shown as a
    /// range from the previous level's value to the current one, and at level 0 the range starts at
    /// 0. For example, at level 2 the case range is [value at level 1, current value].
    /// </summary>
    void InitRewards()
    {
        moneyReward = Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckmoney").GetCurrentValue();
        gameReward = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckgame").GetCurrentValue();
        xpReward = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckxp").GetCurrentValue();
        if (Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckcasse").currLevel == 0)
            caseReward = new float[]
            {
                0,
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckcasse").GetCurrentValue(),
            };
        else
            caseReward = new float[]
            {
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckcasse").GetValueAtLevel(Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckcasse").currLevel - 1),
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckcasse").GetCurrentValue(),
            };

        if (Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckskin").currLevel == 0)
            skinReward = new float[]
            {
                0,
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckskin").GetCurrentValue(),
            };
        else
            skinReward = new float[]
            {
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckskin").GetValueAtLevel(Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckskin").currLevel - 1),
                Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_lckskin").GetCurrentValue(),
            };

        // The game reward is formatted together with this amount, which is 100 per game; for
        // example, 3 gives 300.
        var totalGame = gameReward * 100;

        textCaseReward.text = Util.GetFormattedMoney(caseReward[0]) + " - " + Util.GetFormattedMoney(caseReward[1]);
        textSkinReward.text = Util.GetFormattedMoney(skinReward[0]) + " - " + Util.GetFormattedMoney(skinReward[1]);
        textMoneyReward.text = Util.GetFormattedMoney(moneyReward);
        // A separate translation key is used when the reward is exactly one game.
        if (gameReward == 1)
            textGamesReward.text = string.Format(LocalizationManager.GetTranslation("Ads.Clicker.RewardOne"), totalGame, gameReward);
        else
            textGamesReward.text = string.Format(LocalizationManager.GetTranslation("Ads.Clicker.RewardMult"), totalGame, gameReward);
        textXpReward.text = string.Format(LocalizationManager.GetTranslation("Ads.Xp.Cases"), xpReward);
    }

    protected override void AnimateHide()
    {
        base.AnimateHide();
        imgBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Button priority is first spin, then stored free spins with their count, then a paid spin
    /// through a video. The video icon shows only for the last case.
    /// </summary>
    void SetSpinButton()
    {
        if (isFirstSpin)
        {
            textSpin.text = LocalizationManager.GetTranslation("Button.FreeSpin");
            goIconVideo.SetActive(false);
        }
        else
        {
            if (Singleton<PlayerData>.Instance.FreeSpins.Value > 0)
            {
                textSpin.text = string.Format(LocalizationManager.GetTranslation("Button.FreeSpin.Arg"), Singleton<PlayerData>.Instance.FreeSpins.Value);
                goIconVideo.SetActive(false);
            }
            else
            {
                textSpin.text = LocalizationManager.GetTranslation("Button.Spin");
                goIconVideo.SetActive(true);
            }
        }
    }

    public override bool OnBackPressed()
    {
		return true;
    }

	public void OnSpinPressed()
    {
        if (IsInProgress)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        if (isFirstSpin)
        {
            // The first-spin flag is saved before spinning, so the free first spin is not offered
            // again even if the spin is interrupted.
            isFirstSpin = false;
            PlayerPrefs.SetInt(KEY_FIRSTTIME, 0);
            SetSpinButton();
            OnSpin(true, false);
        }
        else
        {
            if(Singleton<PlayerData>.Instance.FreeSpins.Value > 0)
            {
                // One free spin is taken before the wheel turns, and the label is refreshed to
                // show the new count.
                Singleton<PlayerData>.Instance.FreeSpins.Add(-1);
                SetSpinButton();
                OnSpin(false, true);
            }
            else
            {
                // For an ad-paid spin, the wheel turns only inside the completion callback, after
                // the video has been watched.
                Singleton<AdsManager>.Instance.ShowRewardedAd(Analytics.VIDEO_LOCATION.LuckyWheel,
                    delegate
                    {
                        Analytics.LogVideoCompleted(Analytics.VIDEO_LOCATION.LuckyWheel);
                        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.VideoAll, 1);
                        OnSpin(false, false);
                    });
            }
        }
    }

    /// <summary>
    /// firstSpin and freeSpin tell LuckyWheel how the spin was paid for, both when it generates and
    /// when it rewards. The VideoLucky stat goes up on every spin, free ones included.
    /// </summary>
    void OnSpin(bool firstSpin, bool freeSpin)
    {
        var currState = GetRotationState();
        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.VideoLucky, 1);
        IsInProgress = true;
        luckyWheel.GenerateReward(firstSpin);
        // The target is three full turns plus the reward's angle, for example 1080 + 90 = 1170
        // degrees. FastBeyond360 lets the whole distance play out over 6 s, and OutQuint slows the
        // wheel toward the end.
        imgWheel.DORotate(new Vector3(0f, 0f, 360f * 3 + luckyWheel.GetRotation()), 6f, RotateMode.FastBeyond360)
                .SetEase(Ease.OutQuint).OnComplete(delegate
                {
                    // The reward is paid only once the animation finishes; IsInProgress stays true
                    // until that point.
                    luckyWheel.RewardItem(caseReward, skinReward, moneyReward, gameReward, xpReward, firstSpin, freeSpin);
                    IsInProgress = false;
                    CheckActiveBoosts(true);
                })
				.OnUpdate(delegate
				{
					// While sound is on, a tick plays each time the wheel angle crosses into a
					// different sector from GetRotationState.
					if (Singleton<PlayerData>.Instance.Sound.Value)
                    {
                        if (GetRotationState() != currState)
                        {
                            currState = GetRotationState();
                            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundScroll);
                        }
                    }
                });
    }

    /// <summary>
    /// Maps the wheel's local z angle to a sector number from 0 to 7, using upper-inclusive bounds.
    /// Exactly 0 and anything above 315 give 8. For example, 100 degrees gives 2 and 270 gives 6.
    /// </summary>
    int GetRotationState()
    {
        if (imgWheel.localEulerAngles.z > 0 && imgWheel.localEulerAngles.z <= 45)
            return 0;

        if (imgWheel.localEulerAngles.z > 45 && imgWheel.localEulerAngles.z <= 90)
            return 1;

        if (imgWheel.localEulerAngles.z > 90 && imgWheel.localEulerAngles.z <= 135)
            return 2;

        if (imgWheel.localEulerAngles.z > 135 && imgWheel.localEulerAngles.z <= 180)
            return 3;

        if (imgWheel.localEulerAngles.z > 180 && imgWheel.localEulerAngles.z <= 225)
            return 4;

        if (imgWheel.localEulerAngles.z > 225 && imgWheel.localEulerAngles.z <= 260)
            return 5;

        if (imgWheel.localEulerAngles.z > 260 && imgWheel.localEulerAngles.z <= 278)
            return 6;

        if (imgWheel.localEulerAngles.z > 278 && imgWheel.localEulerAngles.z <= 315)
            return 7;

        return 8;
	}

    public void OnActiveBoostsPressed()
    {
        // Ignored during a spin, so the dialog cannot open over the running wheel.
        if (!IsInProgress)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowInfo(LocalizationManager.GetTranslation("Button.ActiveBoosts"), Singleton<PlayerData>.Instance.Boosts.GetDescriptionTextXP(), TextAnchor.MiddleLeft);
        }
    }

    /// <summary>
    /// The panel is shown if any of the four boosts is available and hidden otherwise. Show and
    /// Hide are called only when the visibility actually changes, and Init refreshes the panel's
    /// content whenever it is visible. anim is false when the screen opens and true after a spin.
    /// </summary>
    void CheckActiveBoosts(bool anim)
    {
        var anyBoostActive = Singleton<PlayerData>.Instance.Boosts.IsAvailableClicker() ||
            Singleton<PlayerData>.Instance.Boosts.IsAvailableXP() ||
            Singleton<PlayerData>.Instance.Boosts.IsAvailableDefuse() ||
            Singleton<PlayerData>.Instance.Boosts.IsAvailableFlappy();

        if (anyBoostActive)
        {
            if (!activeBoostsPanel.gameObject.activeSelf)
                activeBoostsPanel.Show(anim);

            activeBoostsPanel.Init();
        }
        else
        {
            if (activeBoostsPanel.gameObject.activeSelf)
                activeBoostsPanel.Hide(anim);
        }
    }
}
