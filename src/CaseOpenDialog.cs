/*
 * Runs the case and sticker-capsule opening dialog: the player picks how many cases to open, then
 * starts a roll animation for each one, or opens all owned cases at once with the premium fast
 * option. Init builds or reuses a pool of CaseRollUI rows and subscribes to the static
 * CaseRollUI.OnRollFinished event. OnRollClicked generates the rewards and commits them to
 * inventory, stats, quests, XP and analytics as soon as the rolls start. OnRollFinished counts
 * finished rolls and switches to the confirm button once all have ended. Every exit path
 * unsubscribes from the static event before calling Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseOpenDialog : Dialog
{
    [SerializeField]
    Image imgIcon = null;
    [SerializeField]
    Text text = null;
    [SerializeField]
    CaseRollUI caseRollPrefab = null;
    [SerializeField]
    RectTransform rectContent = null;
    [SerializeField]
    ScrollRect scroll = null;
    [SerializeField]
    Text textButton = null;
    [SerializeField]
    Text textButtonFast = null;
    [SerializeField]
    Image imgButton = null;
    [SerializeField]
    CaseOpenCountControl countControl = null;

    /// <summary>
    /// maxOpen is the upper limit for OnChangeCountPressed, and currOpen is the number of cases the
    /// next roll will open.
    /// </summary>
    int maxOpen;
    int currOpen;

    /// <summary>
    /// Number of roll animations that have reported finishing since the current roll began; it is
    /// reset in OnRollClicked.
    /// </summary>
    int rollCount;
    /// <summary>
    /// Moves from preroll to roll to postroll; the button handlers check this value to decide
    /// whether a press starts rolls, is ignored, or closes the dialog.
    /// </summary>
    State currState = State.preroll;
    CaseOpen caseOpen;

    WeaponItem[] rewards;
    StickerItem[] rewardsSticker;

    bool isSticker = false;

    int totalCount;
    /// <summary>
    /// Pool of roll rows kept across Init calls; it only grows, and rows past currOpen are
    /// deactivated rather than destroyed.
    /// </summary>
    System.Collections.Generic.List<CaseRollUI> rolls = new System.Collections.Generic.List<CaseRollUI>();

    /// <summary>
    /// totalCount is the number of cases the fast-open path will consume and show on its button,
    /// which is separate from maxOpen, the limit of the count selector.
    /// </summary>
    public void Init(CaseOpen caseOpen, int maxOpen, int totalCount)
    {
        this.totalCount = totalCount;
        this.caseOpen = caseOpen;
        isSticker = caseOpen.IsStickerCapsule();

        // The event is static, so each Init adds one more handler; every Hide path below removes
        // it, otherwise a reopened dialog would count each finished roll twice.
        CaseRollUI.OnRollFinished += OnRollFinished;

        currOpen = maxOpen;
        countControl.Init(maxOpen, currOpen);
        this.maxOpen = maxOpen;

        currState = State.preroll;
        text.text = caseOpen.GetCaseName();
        imgIcon.sprite = caseOpen.GetCaseSprite();
        imgIcon.SetNativeSize();
        textButton.text = I2.Loc.LocalizationManager.GetTranslation("Dialog.CaseOpen.Roll");
        textButton.color = Util.COLOR_BUTTON_GREEN;
        imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();
        // The localized fast-open label is a format string that receives totalCount, for example
        // "{0}" with totalCount 12 shows 12.
        textButtonFast.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Dialog.CaseOpen.Fast"), totalCount);
        scroll.verticalNormalizedPosition = 1;

        // Creates missing rows on demand, so with 3 pooled rows and currOpen 5, rows 3 and 4 are
        // instantiated under rectContent before being activated.
        for (int i = 0; i < currOpen; i++)
        {
            if (rolls.Count < i + 1)
            {
                rolls.Add(Instantiate(caseRollPrefab, rectContent, false));
            }
            rolls[i].Activate();
            rolls[i].Init();
        }

        // Leftover pooled rows from an earlier, larger opening are reset and hidden.
        if (currOpen < rolls.Count)
            for (int i = currOpen; i < rolls.Count; i++)
            {
                rolls[i].Init();
                rolls[i].Deactivate();
            }
    }

    /// <summary>
    /// Fires once per CaseRollUI that finishes; the caller is ignored, and only the count matters.
    /// With currOpen 4, the fourth call flips the state to postroll and turns the button into
    /// Confirm.
    /// </summary>
    void OnRollFinished(CaseRollUI caller)
    {
        rollCount++;
        if (rollCount == currOpen)
        {
            currState = State.postroll;
            textButton.text = I2.Loc.LocalizationManager.GetTranslation("Dialog.CaseOpen.Confirm");
            textButton.color = Util.COLOR_BUTTON_GREEN;
            imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();
        }
    }

    /// <summary>
    /// Back is ignored while rolls are running. Before rolling it closes the dialog, and after
    /// rolling it acts like pressing Confirm.
    /// </summary>
    protected override void OnBackPressedInternal()
    {
        if (!stateActive) return;

        if (currState == State.preroll)
        {
            CaseRollUI.OnRollFinished -= OnRollFinished;
            Hide();
        }
        else if (currState == State.postroll)
        {
            OnRollClicked();
        }
    }

    /// <summary>
    /// Opens totalCount cases with no animation, applies all rewards and bookkeeping, and hands the
    /// items to the multiple-items dialog. It only works before rolling starts.
    /// </summary>
    public void OnFastOpenClicked()
    {
        if (!stateActive) return;

        if (currState != State.preroll) return;

        // Non-premium players are sent to the shop screen, and the dialog closes without consuming
        // any cases.
        if (!Singleton<PlayerData>.Instance.PremiumMember.Value)
        {
            Singleton<SceneManager>.Instance.GetActiveSceneScreenManager().ChangeScreen(ScreenManager.ScreenType.Shop);
            CaseRollUI.OnRollFinished -= OnRollFinished;
            Hide();
            return;
        }

        System.Collections.Generic.List<Item> result = new System.Collections.Generic.List<Item>();

        // currOpen is overwritten with totalCount, so the fast path ignores the count chosen in
        // the selector.
        if (isSticker)
        {
            currOpen = totalCount;
            rewardsSticker = caseOpen.GenerateRewardSticker(currOpen);
            Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseOpen.GetCaseID(), -currOpen, false, true);
            Singleton<PlayerData>.Instance.Inventory.AddWeapons(rewardsSticker, false);
            int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpstic").GetCurrentValue();
            PlayerDataHelper.ChangeXP(xp, currOpen);

            Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenStickers, currOpen);
            Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.StickerCapsulesOpened, currOpen);

            Analytics.LogCaseOpen(caseOpen.GetCaseID(), currOpen, true);

            for (int i = 0; i < rewardsSticker.Length; i++)
            {
                result.Add(rewardsSticker[i]);
            }
        }
        else
        {
            currOpen = totalCount;
            rewards = caseOpen.GenerateReward(currOpen);
            for (int i = 0; i < rewards.Length; i++)
            {
                result.Add(rewards[i]);

                // Rarities below Extraordinary map to a stat counted down from ConsumerDropped, so
                // rarity 0 hits ConsumerDropped and rarity 2 hits the entry two below it. Higher
                // rarities are split by weapon type: types ordered before BloodhoundGloves count
                // as knives, and the rest count as gloves.
                if (rewards[i].rarity < (int)WeaponRarity.Extraordinary)
                {
                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ConsumerDropped - rewards[i].rarity, 1);
                }
                else if (Singleton<DatabaseManager>.Instance.GetWeapon(rewards[i].id).weaponType < (int)ItemType.BloodhoundGloves)
                {
                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.KnivesDropped, 1);
                    Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenAnyKnife, 1);
                }
                else
                {
                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.GlovesDropped, 1);
                }
            }

			// Cases are removed and rewards added in one step with the count currOpen; AddWeapons
			// gets false here, while the animated path passes true.
			Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseOpen.GetCaseID(), -currOpen, false, true);
			Singleton<PlayerData>.Instance.Inventory.AddWeapons(rewards, false);
			Analytics.LogCaseOpen(caseOpen.GetCaseID(), currOpen, true);

            if (caseOpen.IsSouvenier)
            {
                Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenSouvenier, currOpen);
                int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpsouv").GetCurrentValue();
                PlayerDataHelper.ChangeXP(xp, currOpen);

                Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.SouvenirCasesOpened, currOpen);
            }
            else
            {
                Singleton<PlayerData>.Instance.Stats.ChangeValue(caseOpen.IsCase ? (int)StatsList.CasesOpened : (int)StatsList.SpecialCasesOpened, currOpen);
                int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpcasse").GetCurrentValue();
                PlayerDataHelper.ChangeXP(xp, currOpen);
            }

            Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenCases, currOpen);
        }

        // All rewards from either branch are shown together in one dialog.
        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowMultipleItems(result);

        CaseRollUI.OnRollFinished -= OnRollFinished;
        Hide();
    }

    /// <summary>
    /// In preroll this starts the rolls and commits the rewards right away, before any animation
    /// finishes. During roll it does nothing, and in postroll it plays a sound and closes the
    /// dialog.
    /// </summary>
    public void OnRollClicked()
    {
        if (!stateActive) return;

        if (currState == State.preroll)
        {
            // The state changes first, so repeated clicks during the animation fall through both
            // branches without effect.
            currState = State.roll;

            textButton.text = I2.Loc.LocalizationManager.GetTranslation("Dialog.CaseOpen.Wait");
            textButton.color = Util.COLOR_BUTTON_RED;
            imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonRed();

            // The count is reset before any Roll call, because OnRollFinished compares it with
            // currOpen.
            rollCount = 0;

            if (isSticker)
            {
                rewardsSticker = caseOpen.GenerateRewardSticker(currOpen);
                // The int overload of Random.Range excludes its upper bound, so this gives 5 or 6,
                // and the same value is shared by every row.
                int roll = Random.Range(5, 7);
                // rolls[i] and the reward arrays are indexed up to currOpen, so the generated
                // reward array must hold at least currOpen entries.
                for (int i = 0; i < currOpen; i++)
                {
                    rolls[i].InitData(caseOpen, rewardsSticker[i]);
                    rolls[i].Roll(i, roll);
                }

                Analytics.LogCaseOpen(caseOpen.GetCaseID(), currOpen, false);

                // Inventory, XP, quests and stats are updated while the animation is still
                // running, so closing the app mid-roll still keeps the rewards.
                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseOpen.GetCaseID(), -currOpen, false, true);
                Singleton<PlayerData>.Instance.Inventory.AddWeapons(rewardsSticker, true);

                int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpstic").GetCurrentValue();
                PlayerDataHelper.ChangeXP(xp, currOpen);

                Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenStickers, currOpen);

                Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.StickerCapsulesOpened, currOpen);
            }
            else
            {
                // The drop statistics are tallied the same way as in the fast path before the rows
                // are given their rewards.
                rewards = caseOpen.GenerateReward(currOpen);

                for (int i = 0; i < rewards.Length; i++)
                {
                    if (rewards[i].rarity < (int)WeaponRarity.Extraordinary)
                    {
                        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.ConsumerDropped - rewards[i].rarity, 1);
                    }
                    else if (Singleton<DatabaseManager>.Instance.GetWeapon(rewards[i].id).weaponType < (int)ItemType.BloodhoundGloves)
                    {
                        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.KnivesDropped, 1);
                        Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenAnyKnife, 1);
                    }
                    else
                    {
                        Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.GlovesDropped, 1);
                    }
                }

                int roll = Random.Range(5, 7);
                for (int i = 0; i < currOpen; i++)
                {
                    rolls[i].InitData(caseOpen, rewards[i]);
                    rolls[i].Roll(i, roll);
                }

                // XP is granted as the upgrade value with the number opened, using a separate
                // upgrade key for souvenir cases and for other cases.
                Singleton<PlayerData>.Instance.Inventory.ChangeCaseCount(caseOpen.GetCaseID(), -currOpen, false, true);

                Analytics.LogCaseOpen(caseOpen.GetCaseID(), currOpen, false);
                Singleton<PlayerData>.Instance.Inventory.AddWeapons(rewards, true);

                if (caseOpen.IsSouvenier)
                {
                    Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenSouvenier, currOpen);
                    int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpsouv").GetCurrentValue();
                    PlayerDataHelper.ChangeXP(xp, currOpen);

                    Singleton<PlayerData>.Instance.Stats.ChangeValue((int)StatsList.SouvenirCasesOpened, currOpen);
                }
                else
                {
                    Singleton<PlayerData>.Instance.Stats.ChangeValue(caseOpen.IsCase ? (int)StatsList.CasesOpened : (int)StatsList.SpecialCasesOpened, currOpen);
                    int xp = (int)Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_xpcasse").GetCurrentValue();
                    PlayerDataHelper.ChangeXP(xp, currOpen);
                }

                Singleton<PlayerData>.Instance.Quests.CheckProgress(QuestTemplate.Type.OpenCases, currOpen);
            }
        }
        else if (currState == State.postroll)
        {
            // Reached in postroll, after every roll has finished.
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            CaseRollUI.OnRollFinished -= OnRollFinished;
            Hide();
        }
    }

    /// <summary>
    /// Called by the count selector; it only changes anything before rolling. It resizes the
    /// visible roll rows to count and scrolls back to the top.
    /// </summary>
    public void OnChangeCountPressed(int count)
    {
        if (currState != State.preroll) return;

        // Only the upper bound is checked; count is used as given otherwise, and a count of 0
        // deactivates every row.
        if (count > maxOpen) return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        currOpen = count;
        countControl.InitData(currOpen);

        for (int i = 0; i < currOpen; i++)
        {
            // Newly created rows are initialized here, while rows already in the pool are only
            // reactivated and keep their current state.
            if (rolls.Count < i + 1)
            {
                rolls.Add(Instantiate(caseRollPrefab, rectContent, false));
                rolls[i].Init();
            }
            rolls[i].Activate();
        }

        // Rows beyond the new count are hidden but stay in the pool for later reuse.
        for (int i = currOpen; i < rolls.Count; i++)
        {
            rolls[i].Deactivate();
        }

        scroll.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Dialog phases: preroll waits for the player, roll runs while animations play, and postroll
    /// waits for confirmation.
    /// </summary>
    enum State
    {
        preroll,
        roll,
        postroll
    }
}
