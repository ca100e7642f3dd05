/*
 * Fills a recycling vertical scroll list with pin templates for the tab picked in the side menu.
 * The scroll rect calls back into InitItem for each visible cell and reads from pinTemplates. Tab
 * index i requests database group 4 - i, so tab 0 loads group 4 and tab 4 loads group 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementsScreen : BaseScreen, IPinContainer
{
	[SerializeField] SideMenuText sideMenu;
	[SerializeField] LoopVerticalScrollRect scroll;

    int currIdx;
    List<PinTemplate> pinTemplates = new List<PinTemplate>();

    protected override string GetTitle()
    {
        return "Pins";
    }

    protected override void Init()
    {
        sideMenu.Init(currIdx, -40, -20);
        InitData(currIdx);
    }

    public override bool OnBackPressed()
    {
		return true;
    }

    public void OnSideMenuBtnClicked(int index)
	{
		// Clicking the active tab again does nothing, so the list does not reload for no reason.
		if(index == sideMenu.ActiveIdx)
			return;

		sideMenu.OnButtonClick(index);
		currIdx = index;
		InitData(currIdx);
    }

	void InitData(int currIdx)
	{
        if (!scroll.enabled)
            scroll.enabled = true;

        pinTemplates = Singleton<DatabaseManager>.Instance.GetPinTemplates(4 - currIdx);
		// The screen registers itself as the cell source before the count and refresh, so cells
		// are built from the new list.
		scroll.contentController = this;
		scroll.totalCount = pinTemplates.Count;
		scroll.RefreshCells();
	}

    public void InitItem(int index, PinItemUI item)
    {
        item.Init(pinTemplates[index]);
    }
}
