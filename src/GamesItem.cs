/*
 * Drives one mini-game tile in the games menu, chosen by the serialized Type. Init reads the
 * unlock state from GamesConfig and shows either a lock with the required rank or a Play button
 * with a description. OnButtonClicked opens the game when unlocked: Clicker switches screens
 * inside the current scene, while Defuse and Flappy load their own scenes. When locked, it shows
 * an info dialog instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesItem : MonoBehaviour
{
    public enum Type
    {
        Clicker,
        Flappy,
        Defuse
    }

    [SerializeField]
    private Image imgButton;
    [SerializeField]
    private Text textButton;
    [SerializeField]
    private Text textDesc;
    [SerializeField]
    private Image imgLock;
    [SerializeField]
    private Type type;

    private bool isUnlocked;

    public void Init()
    {
        if (!GamesConfig.IsUnlockedGameType(type))
        {
            isUnlocked = false;
            textButton.enabled = false;
            imgLock.enabled = true;
            textDesc.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Basic.UnlockAt"), I2.Loc.LocalizationManager.GetTranslation("Rank." + GamesConfig.GetUnlockLevelNum(type)));
        }
        else
        {
            isUnlocked = true;
            textButton.enabled = true;
            imgLock.enabled = false;
            textButton.text = I2.Loc.LocalizationManager.GetTranslation("Basic.Play");
            // The keys follow the enum value, so Flappy reads "GameScr.Desc.1".
            textDesc.text = I2.Loc.LocalizationManager.GetTranslation("GameScr.Desc." + (int)type);
        }
        imgButton.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonSprite(isUnlocked);
    }

    public void OnButtonClicked()
    {
        if (isUnlocked)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            if (type == Type.Clicker)
            {
                // Clicker is a screen inside the current game scene rather than a separate scene,
                // so it goes through the scene manager's ScreenManager.
                BaseSceneManager<GameSceneManager>.Instance.ScreenManager.ChangeScreen(ScreenManager.ScreenType.Clicker);
            }
            else if (type == Type.Defuse)
            {
                Singleton<SceneManager>.Instance.LoadSceneLoading(SceneManager.SCENE_DEFUSE);
            }
            else if (type == Type.Flappy)
            {
                Singleton<SceneManager>.Instance.LoadSceneLoading(SceneManager.SCENE_FLAPPY);
            }
        }
        else
        {
            // A locked tile still responds to clicks by explaining the game, for example Defuse
            // reads "GameScr.Title.2" and "GameScr.DescFull.2".
            BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowInfo(I2.Loc.LocalizationManager.GetTranslation("GameScr.Title." + (int)type), I2.Loc.LocalizationManager.GetTranslation("GameScr.DescFull." + (int)type), TextAnchor.MiddleCenter, false);
        }
    }
}
