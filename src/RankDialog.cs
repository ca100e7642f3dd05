/*
 * Shows a rank and the features, cases and upgrades tied to it, in one of two modes chosen by
 * Init. In new-unlock mode it lists what the current rank just unlocked and raises main-menu
 * notifications. Otherwise it shows XP progress within the current rank and what the next rank
 * unlocks, with arrows to browse other ranks. SetTitleData and SetContent both read
 * currentRankData and nextRankData, and SetContent fills a reusable pool of item rows.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class RankDialog : Dialog
{
    [SerializeField] private RankDialogItemUI itemPrefab;

    [SerializeField] private Text textTitle;
    [SerializeField] private Text txtRank;
    [SerializeField] private RectTransform rectParent;
    [SerializeField] private Text textXp;
    [SerializeField] private RectTransform rectProgressXP;
    [SerializeField] private GameObject goProgress;

    [SerializeField] private Text textDesc;

    [SerializeField] private GameObject goArrowLeft;
    [SerializeField] private GameObject goArrowRight;
    [SerializeField] private GameObject goTextEmpty;

    private List<RankDialogItemUI> items = new List<RankDialogItemUI>();

    /// <summary>
    /// nextRankData is the rank whose unlocks are listed: the current rank in new-unlock mode, and
    /// current + 1 while browsing.
    /// </summary>
    private int currentRankData;
    private int nextRankData;

    /// <summary>
    /// Width of a full XP bar; the bar's sizeDelta.x is scaled against it.
    /// </summary>
    private const float MAX_XP_WIDTH = 560f;

    private bool isNewUnlocked;

    public void Init(bool newUnlocked)
    {
        isNewUnlocked = newUnlocked;

        // SetContent disables textDesc when nothing unlocks, so every open turns it back on.
        if (!textDesc.enabled)
            textDesc.enabled = true;

        if (newUnlocked)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundXp);
            goArrowLeft.SetActive(false);
            goArrowRight.SetActive(false);
            currentRankData = Singleton<PlayerData>.Instance.Rank.Value;
            // With next equal to current, SetContent lists what this rank just unlocked.
            nextRankData = currentRankData;

            goProgress.SetActive(false);

            textTitle.text = I2.Loc.LocalizationManager.GetTranslation("Rank.New") + "\n" + I2.Loc.LocalizationManager.GetTranslation("Rank."+currentRankData);
            textDesc.text = I2.Loc.LocalizationManager.GetTranslation("Rank.FeaturesUnlocked");
        }
        else
        {
            InitRankData(Singleton<PlayerData>.Instance.Rank.Value);
        }

        SetContent();
    }

    /// <summary>
    /// Switches to browse mode for rank, so the next rank's unlocks are listed under the "next
    /// unlock" description.
    /// </summary>
    private void InitRankData(int rank)
    {
        currentRankData = rank;

        goArrowLeft.SetActive(currentRankData > 0);
        // MAX_RANK is the top rank index. Hiding the arrows at either end keeps OnArrowPressed within
        // 0..MAX_RANK.
        goArrowRight.SetActive(currentRankData < RankController.MAX_RANK);

        currentRankData = rank;
        nextRankData = currentRankData + 1;

        goProgress.SetActive(true);

        textTitle.text = I2.Loc.LocalizationManager.GetTranslation("Rank." + currentRankData);

        textDesc.text = I2.Loc.LocalizationManager.GetTranslation("Rank.NextUnlock");
    }

    protected override void OnBackPressedInternal()
    {
        Hide();
    }

    public void OnOkPressed()
    {
        if(stateActive)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            OnBackPressedInternal();
        }
    }

    /// <summary>
    /// step comes from the arrow buttons, such as -1 or +1.
    /// </summary>
    public void OnArrowPressed(int step)
    {
        if (!stateActive)
            return;

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);

        currentRankData += step;

        InitRankData(currentRankData);

        SetContent();
    }

    /// <summary>
    /// XP_VALUES[r] acts as the cumulative XP that completes rank r, so the bar measures XP within
    /// the band from XP_VALUES[r-1] (0 for rank 0) to XP_VALUES[r]. Example: with XP_VALUES[0]=100,
    /// XP_VALUES[1]=250 and 180 XP on rank 1, curr is 80, target is 150 and the bar is 80/150*560,
    /// about 299 wide. The rank number is shown 1-based.
    /// </summary>
    private void SetTitleData()
    {
        txtRank.text = (currentRankData + 1).ToString();

        if (currentRankData < RankController.MAX_RANK)
        {
            float curr = 0;
            float target = 0;
            if (currentRankData > 0)
            {
                curr = Singleton<PlayerData>.Instance.Xp.Value - RankController.XP_VALUES[currentRankData-1];
                target = RankController.XP_VALUES[currentRankData] - RankController.XP_VALUES[currentRankData-1];
            }
            else
            {
                curr = Singleton<PlayerData>.Instance.Xp.Value;
                target = RankController.XP_VALUES[currentRankData];
            }

            // While browsing, this clamping shows a full bar for ranks already passed and an empty
            // bar for ranks not yet reached.
            if (curr > target)
                curr = target;
            else if (curr < 0)
                curr = 0;

            textXp.text = curr + " / " + target + " XP";

            float width = (curr / target) *MAX_XP_WIDTH;
            if (width > MAX_XP_WIDTH)
                width = MAX_XP_WIDTH;

            rectProgressXP.sizeDelta = new Vector2(width, rectProgressXP.sizeDelta.y);
        }
        else
        {
            // At MAX_RANK there is no next band. XP beyond the last threshold shows the total and
            // a full bar; otherwise the max-rank text and an empty bar are shown.
            if (Singleton<PlayerData>.Instance.Xp.Value > RankController.XP_VALUES[RankController.XP_VALUES.Length - 1])
            {
                textXp.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("RankDialog.TotalXp"), Singleton<PlayerData>.Instance.Xp.Value);
                rectProgressXP.sizeDelta = new Vector2(MAX_XP_WIDTH, rectProgressXP.sizeDelta.y);
            }
            else
            {
                textXp.text = I2.Loc.LocalizationManager.GetTranslation("RankDialog.MaxRank");
                rectProgressXP.sizeDelta = new Vector2(0f, rectProgressXP.sizeDelta.y);
            }
        }
    }

    /// <summary>
    /// Lists features, then cases, then upgrades for nextRankData, using one running index over the
    /// row pool. Rows are created when the pool is short and reactivated when hidden, and rows past
    /// the last one used are hidden at the end. Notifications fire only in new-unlock mode: each
    /// feature's own type, Market once if any case unlocks, and Upgrades once if any upgrade does.
    /// </summary>
    private void SetContent()
    {
        SetTitleData();

        int idx = 0;

        List<GameFeature> features = GamesConfig.GetFeaturesAtLevel(nextRankData);

        for(int i=0; i<features.Count; i++)
        {
            if(idx>= items.Count)
            {
               RankDialogItemUI item = Instantiate(itemPrefab, rectParent, false);
               items.Add(item);
            }
            else if(!items[idx].gameObject.activeSelf)
            {
                items[idx].gameObject.SetActive(true);
            }

            items[idx].Init(features[i].GetTitle());

            if (isNewUnlocked)
                SetNotification(features[i].notificationType);

            idx++;
        }

        List<CaseTemplate> cases = Singleton<DatabaseManager>.Instance.GetCasesAtUnlockLevel(nextRankData);

        for (int i = 0; i < cases.Count; i++)
        {
            if (idx >= items.Count)
            {
                RankDialogItemUI item = Instantiate(itemPrefab, rectParent, false);
                items.Add(item);
            }
            else if (!items[idx].gameObject.activeSelf)
            {
                items[idx].gameObject.SetActive(true);
            }

            // Case names are stored per language and indexed by the current language index.
            items[idx].Init(cases[i].names[Util.currLangIdx]);

            idx++;
        }

        if(isNewUnlocked && cases.Count > 0)
        {
            SetNotification(ScreenManager.ScreenType.Market);
        }

        List<UpgradeItem> upgrades = Singleton<PlayerData>.Instance.Upgrades.GetUpgradesAtUnlockLevel(nextRankData);

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (idx >= items.Count)
            {
                RankDialogItemUI item = Instantiate(itemPrefab, rectParent, false);
                items.Add(item);
            }
            else if (!items[idx].gameObject.activeSelf)
            {
                items[idx].gameObject.SetActive(true);
            }

            items[idx].Init(I2.Loc.LocalizationManager.GetTranslation("RankDialog.Upgrade") + upgrades[i].GetTitle());

            idx++;
        }

        if (isNewUnlocked && upgrades.Count > 0)
        {
            SetNotification(ScreenManager.ScreenType.Upgrades);
        }


        for(int i=idx; i<items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        // When nothing unlocks, the description is disabled and the empty text is shown; Init
        // re-enables the description.
        if(idx==0)
        {
            textDesc.enabled = false;
            goTextEmpty.SetActive(true);
        }
        else
        {
            goTextEmpty.SetActive(false);
        }
    }

    /// <summary>
    /// Notifications go to the game scene's main menu and are dropped in any other scene.
    /// </summary>
    private void SetNotification(ScreenManager.ScreenType notificationType)
    {
        if (Singleton<SceneManager>.Instance.ActiveScene == SceneManager.Scene.Game)
        {
            BaseSceneManager<GameSceneManager>.Instance.mainMenu.SetNotification(notificationType);
        }
    }
}
