/*
 * Casino scene controller: it restores the last chosen casino game as the start screen and, on
 * back, returns to the game scene through the loading scene.
 */
using UnityEngine;

public class CasinoSceneManager : BaseSceneManager<CasinoSceneManager>
{
    protected override ScreenManager.ScreenType StartScreen()
    {
        // Saved index mapping: 0 (also the default when the key is unset) gives Jackpot, 1 gives
        // Roulette, 2 gives Crash, and any other value gives BuyChips.
        int savedScreen = PlayerPrefs.GetInt(SceneManager.KEY_CASINO_ITEM, 0);

        if (savedScreen == 0)
        {
            return ScreenManager.ScreenType.Jackpot;
        }
        else if (savedScreen == 1)
        {
            return ScreenManager.ScreenType.Roulette;
        }
        else if (savedScreen == 2)
        {
            return ScreenManager.ScreenType.Crash;
        }
        else
            return ScreenManager.ScreenType.BuyChips;
    }

    protected override void OnScreenManagerBackPressed()
    {
        SceneManager.Instance.LoadSceneLoading(SceneManager.SCENE_GAME);
    }

    #region Event
    /// <summary>
    /// UI back button; guarded by CanClick, so it does nothing in the middle of a round.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (CanClick())
        {
            OnScreenManagerBackPressed();
        }
    }
    #endregion
}
