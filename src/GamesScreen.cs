/*
 * Earn-money menu screen: Init raises the inherited isDirty flag when the player's rank data is
 * dirty, and the InitDirtyData override reinitializes every item widget; back presses return true.
 */
using UnityEngine;

public class GamesScreen : BaseScreen
{
    [SerializeField] private GamesItem[] items;
    
    protected override string GetTitle()
    {
        return "Earn Money";
    }

    protected override void Init()
    {
        if (Singleton<PlayerData>.Instance.Rank.IsDirty)
        {
            isDirty = true;
        }
    }

    protected override void InitDirtyData()
    {
        base.InitDirtyData();
        
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Init();
        }
    }

    protected override void AnimateShow()
    {
        base.AnimateShow();
        
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
