/*
 * Drives one gambling menu tile whose behaviour depends on the serialized Type. SkinJackpot and
 * CaseBattle tiles check a single feature unlock and open a screen in the active scene. The Casino
 * tile has three small sub-buttons, indices 0, 1 and 2, mapped to the Jackpot, Roulette and Crash
 * features. The selected index decides the unlock state and the locked text, and is written to
 * PlayerPrefs before the casino scene loads. isUnlocked, set in Init or SetupSubItem, gates
 * OnButtonClicked, so Init must run before clicks are handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CasinoItemUI : MonoBehaviour
{
    public enum Type
    {
        SkinJackpot,
        Casino,
        CaseBattle
    }

    [SerializeField]
    private Type type;
    [SerializeField]
    private Image imgButton;
    [SerializeField]
    private Text textDesc, textButton;
    [SerializeField]
    private Image imgLock;

    [SerializeField]
    private Image[] btnsSmall;
    [SerializeField]
    private Image[] btnsSmallImages;

    private bool isUnlocked;
    /// <summary>
    /// Starts on sub-item 1, Roulette. Indices must stay within btnsSmall and btnsSmallImages,
    /// which InitCasinoItem indexes directly.
    /// </summary>
    private int smallSelectedIdx = 1;

    public void Init()
    {
        // All three sub-buttons are painted before SetupSubItem, so exactly the selected one uses
        // the selected sprites.
        if (type == Type.Casino)
        {
            InitCasinoItem(0, smallSelectedIdx == 0);
            InitCasinoItem(1, smallSelectedIdx == 1);
            InitCasinoItem(2, smallSelectedIdx == 2);

            SetupSubItem();
        }
        else if (type == Type.SkinJackpot)
        {
            if (!GamesConfig.GetFeature(GameFeature.Type.SkinJackpot).IsUnlocked())
            {
                isUnlocked = false;
                textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.SkinJackpot).unlockLevel));
            }
            else
            {
                isUnlocked = true;
                // The key comes from the enum value, so SkinJackpot reads "Gambling.Desc0" and
                // CaseBattle reads "Gambling.Desc2".
                textDesc.text = I2.Loc.LocalizationManager.GetTranslation("Gambling.Desc" + (int)type);
            }
        }
        else if (type == Type.CaseBattle)
        {
            if (!GamesConfig.GetFeature(GameFeature.Type.CaseBattle).IsUnlocked())
            {
                isUnlocked = false;
                textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.CaseBattle).unlockLevel));
            }
            else
            {
                isUnlocked = true;
                textDesc.text = I2.Loc.LocalizationManager.GetTranslation("Gambling.Desc" + (int)type);
            }
        }

        // For Casino these lines repeat what SetupSubItem already applied, using the same
        // isUnlocked value.
        imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonSprite(isUnlocked);
        imgLock.enabled = !isUnlocked;
        textButton.enabled = isUnlocked;
    }

    public void OnSmallBtnClicked(int idx)
    {
        // Re-clicking the current sub-button does nothing, which avoids redrawing the same state.
        if (idx == smallSelectedIdx)
        {
            return;
        }
        // The old selection is repainted as unselected before the index changes, because
        // afterwards nothing refers to it any more.
        InitCasinoItem(smallSelectedIdx, false);
        smallSelectedIdx = idx;
        InitCasinoItem(smallSelectedIdx, true);
        SetupSubItem();
    }

    private void InitCasinoItem(int idx, bool selected)
    {
        // Element 0 goes to the button frame and element 1 to its inner image, so the returned
        // array needs at least two sprites.
        Sprite[] sprites = Singleton<ResourcesManager>.Instance.GetCasinoButtonSprites(idx, selected);
        btnsSmall[idx].sprite = sprites[0];
        btnsSmallImages[idx].sprite = sprites[1];
    }

    private void SetupSubItem()
    {
        isUnlocked = IsSelectedSubItemUnlocked();
        if (isUnlocked)
        {
            // Every unlocked sub-item shares the Casino description key "Gambling.Desc1". Only the
            // locked text differs per sub-item.
            textDesc.text = I2.Loc.LocalizationManager.GetTranslation("Gambling.Desc" + (int)type);
        }
        else if (smallSelectedIdx == 0)
        {
            textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.Jackpot).unlockLevel));
        }
        else if (smallSelectedIdx == 1)
        {
            textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.Roulette).unlockLevel));
        }
        else
        {
            textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.Crash).unlockLevel));
        }

        imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonSprite(isUnlocked);
        imgLock.enabled = !isUnlocked;
        textButton.enabled = isUnlocked;
    }

    private bool IsSelectedSubItemUnlocked()
    {
        switch (smallSelectedIdx)
        {
            case 0:
                return GamesConfig.GetFeature(GameFeature.Type.Jackpot).IsUnlocked();
            case 1:
                return GamesConfig.GetFeature(GameFeature.Type.Roulette).IsUnlocked();
            case 2:
                return GamesConfig.GetFeature(GameFeature.Type.Crash).IsUnlocked();
        }
        // Any index other than 0, 1 or 2 counts as locked.
        return false;
    }

    public void OnButtonClicked()
    {
        if (isUnlocked)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            if (type == Type.Casino)
            {
                // The casino scene is loaded asynchronously, so the chosen sub-item is handed over
                // through PlayerPrefs. It must be written before the load starts.
                PlayerPrefs.SetInt(SceneManager.KEY_CASINO_ITEM, smallSelectedIdx);
                Singleton<SceneManager>.Instance.LoadSceneLoading(SceneManager.SCENE_CASINO);
            }
            else if (type == Type.SkinJackpot)
            {
                Singleton<SceneManager>.Instance.GetActiveSceneScreenManager().ChangeScreen(ScreenManager.ScreenType.SkinJackpot);
            }
            else if (type == Type.CaseBattle)
            {
                Singleton<SceneManager>.Instance.GetActiveSceneScreenManager().ChangeScreen(ScreenManager.ScreenType.CaseBattle);
            }
        }
    }
}
