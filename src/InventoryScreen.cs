/*
 * Routes a side menu to three sub-screens: indices 0-5 show the skins sub-screen for that index, 6
 * shows cases and 7 shows trade-up. currIdx persists between visits, so Init reopens the last tab.
 * Init subscribes to rank and rename events to refresh the sidebar labels, and AnimateHide
 * unsubscribes and hides the active sub-screen.
 */
using UnityEngine;

public class InventoryScreen : BaseScreen
{
    [SerializeField] private SideMenuRollText sideMenu;

    [SerializeField] private SubScreen casesScreen;
    [SerializeField] private SubScreen skinsScreen;
    [SerializeField] private SubScreen tradeUpScreen;

    private SubScreen currSubScr;
    /// <summary>
    /// Last selected side-menu index; it lives on the instance, so it survives hide and show.
    /// </summary>
    private int currIdx;

    protected override string GetTitle()
    {
        return "Inventory";
    }

    protected override void Init()
    {
        // These handlers are removed again in AnimateHide.
        EventManager.AddHandler(EVENT.RANK, UpdateSidebarTexts);
        EventManager.AddHandler(EVENT.CAT_RENAME, UpdateSidebarTexts);
        
        sideMenu.Init(currIdx, -40f, -20f);
        sideMenu.OnButtonClick(currIdx);

        if (currIdx < 6)
        {
            currSubScr = skinsScreen;
            
            skinsScreen.Show(currIdx);
            casesScreen.Hide();
            tradeUpScreen.Hide();
        }
        else if (currIdx == 6)
        {
            currSubScr = casesScreen;
            
            skinsScreen.Hide();
            tradeUpScreen.Hide();
            casesScreen.Show(0);
        }
        else
        {
            currSubScr = tradeUpScreen;
            
            tradeUpScreen.Show(7);
            casesScreen.Hide();
            skinsScreen.Hide();
        }
    }

    public void OnSideMenuBtnClicked(int index)
    {
        // Re-clicking the active tab does nothing, not even the sound.
        if (index == sideMenu.ActiveIdx)
        {
            return;
        }

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenu);
        
        sideMenu.OnButtonClick(index);

        currIdx = index;
        
        // An index above 7 only updates the menu highlight and currIdx, leaving the previous
        // sub-screen shown.
        if (index < 6)
        {
            currSubScr = skinsScreen;
            
            skinsScreen.Show(index);
            casesScreen.Hide();
            tradeUpScreen.Hide();
        }
        else if (index == 6)
        {
            currSubScr = casesScreen;
            
            skinsScreen.Hide();
            tradeUpScreen.Hide();
            casesScreen.Show(0);
        }
        else if (index == 7)
        {
            currSubScr = tradeUpScreen;
            
            skinsScreen.Hide();
            casesScreen.Hide();
            tradeUpScreen.Show(0);
        }
    }

    protected override void AnimateHide()
    {
        EventManager.RemoveHandler(EVENT.RANK, UpdateSidebarTexts);
        EventManager.RemoveHandler(EVENT.CAT_RENAME, UpdateSidebarTexts);
        
        base.AnimateHide();
        currSubScr.Hide();
    }

    private void UpdateSidebarTexts()
    {
        sideMenu.InitTexts();

        // Only the skins sub-screen has top buttons, hence the cast.
        if (currSubScr == skinsScreen)
        {
            ((SkinsSubScreen)skinsScreen).InitTopButtons();
        }
    }

    public void OnMarketButtonClicked()
    {
        // The next visit opens on the first tab.
        currIdx = 0;
        
        BaseSceneManager<GameSceneManager>.Instance.mainMenu.OnMarketButtonPressed();
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
