/*
 * Switches the case battle screen between its select view and its roll view, keeping only one of
 * them active. The static currState records which view is active so that back presses can be
 * routed. OnBackPressed always returns false: in the menu it goes to the gambling screen, and in
 * play the roll view handles it. Hiding the screen resets the state to None.
 */
using UnityEngine;

public class CaseBattleScreen : BaseScreen
{
    [SerializeField] CaseBattleSelect stateSelect;
    [SerializeField] CaseBattleRoll stateRoll;

    public enum BattleState { None, Menu, Play}
    public static BattleState currState;

    public override bool OnBackPressed()
    {
        if(currState == BattleState.Menu)
            BaseSceneManager<GameSceneManager>.Instance.ScreenManager.ChangeScreen(ScreenManager.ScreenType.Gamblimg);
        else if(currState == BattleState.Play)
            stateRoll.OnBackPressed();
        return false;
    }

    protected override void AnimateHide()
    {
        currState = BattleState.None;
        base.AnimateHide();
    }

    protected override void Init()
    {
        SetMenuScreen();
    }

    /// <summary>
    /// The select view calls this with the chosen battle, and the roll view gets this screen back
    /// so it can return to the menu.
    /// </summary>
    public void SetRollScreen(CaseBattleCase data)
    {
        currState = BattleState.Play;
        stateSelect.gameObject.SetActive(false);
        stateRoll.gameObject.SetActive(true);
        stateRoll.Init(data, this);
    }

    public void SetMenuScreen()
    {
        currState = BattleState.Menu;
        stateRoll.gameObject.SetActive(false);
        stateSelect.gameObject.SetActive(true);
        stateSelect.Init(this);
    }
}
