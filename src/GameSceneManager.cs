/*
 * Main game scene controller: it opens on the Games screen, and pressing back on the root screen
 * quits the application.
 */
using UnityEngine;

public class GameSceneManager : BaseSceneManager<GameSceneManager>
{

    protected override void OnScreenManagerBackPressed()
    {
        Application.Quit();
    }

    protected override ScreenManager.ScreenType StartScreen()
    {
        return ScreenManager.ScreenType.Games;
    }
}
