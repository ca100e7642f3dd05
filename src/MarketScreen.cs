/*
 * Lists the cases of the selected category as a two-column grid of pooled item widgets and keeps
 * their shown amounts in step with a count selector. SetContentCase walks all cases sorted by
 * unlock level, reuses or creates one widget per matching case and hides the leftovers.
 * CalculatePrices re-applies the selected count to the visible widgets when the selector changes
 * or a MARKET_BUY event fires. That handler stays registered for the screen's whole lifetime, from
 * OnAwake to OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketScreen : BaseScreen
{
    [SerializeField] private SideMenuText sideMenu;

    [SerializeField] private RectTransform contentParent;
    [SerializeField] private ScrollRect scroll;

    [SerializeField] private MarketItemUI itemPrefab;

    [SerializeField] private CountControlsText countControl;

    /// <summary>
    /// Widget pool that only grows; widgets beyond the current category's count are deactivated,
    /// not destroyed.
    /// </summary>
    private List<MarketItemUI> itemUIs;

    private int currIdx;

    protected override string GetTitle()
    {
        return "Market";
    }

    public override void OnAwake()
    {
        base.OnAwake();

        EventManager.AddHandler(EVENT.MARKET_BUY, CalculatePrices);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();


        EventManager.RemoveHandler(EVENT.MARKET_BUY, CalculatePrices);
    }

    protected override void Init()
    {
        // The pool is created once and reused on later shows.
        if (itemUIs == null)
        {
            itemUIs = new List<MarketItemUI>();
        }

        sideMenu.Init(currIdx, -20f, 0, -1);
        countControl.Init();
        SetContentCase(currIdx);
    }

    public void OnSideMenuBtnClicked(int index)
    {
        if (index == sideMenu.ActiveIdx)
        {
            return;
        }

        sideMenu.OnButtonClick(index);
        SetContentCase(index);

        currIdx = index;
    }

    public void OnControlItemClick(int index)
    {
        if (index == countControl.CurrIdx)
        {
            return;
        }

        countControl.OnClick(index);
        CalculatePrices();
    }

    private void CalculatePrices()
    {
        for (int i = 0; i < itemUIs.Count; i++)
        {
            // Hidden pooled widgets are skipped; SetContentCase sets their amount when they are
            // next used.
            if (itemUIs[i].gameObject.activeSelf)
            {
                itemUIs[i].SetAmount(countControl.CurrValue);
            }
        }
    }

    private void SetContentCase(int type)
    {
        int idx = 0;

        int row = 0;
        int column = 0;
        foreach (var caseTemplate in Singleton<DatabaseManager>.Instance.GetCasesSortedByUnlLevel())
        {
            if (IsValid(caseTemplate, type))
            {
                // Wraps after two columns: column runs 0,1 then a new row.
                if (column > 1)
                {
                    column = 0;
                    row++;
                }

                // Position is set only at creation, yet pool slot idx always lands in the same
                // cell because slots fill in the same order: 0 at (0,0), 1 at (1,0), 2 at (0,1).
                if (itemUIs.Count <= idx)
                {
                    MarketItemUI item = Instantiate(itemPrefab, contentParent, false);
                    item.SetPosition(column, row);
                    
                    itemUIs.Add(item);
                }

                itemUIs[idx].gameObject.SetActive(true);
                itemUIs[idx].Init(caseTemplate, type);
                itemUIs[idx].SetAmount(countControl.CurrValue);
                idx++;
                column++;
            }
        }

        for (int i = idx; i < itemUIs.Count; i++)
        {
            itemUIs[i].gameObject.SetActive(false);
        }

        // Content height is 125 per row. Example: 5 matching cases fill rows 0-2, giving 3 * 125 =
        // 375; with no matches row stays 0 and the height is still 125.
        Util.SetUIContentInScroll(scroll, contentParent, (row+1) * 125f);
    }

    /// <summary>
    /// Tabs 0-2 and 4 match cases whose type enum value equals the tab index; tab 3 matches
    /// souvenir cases of any type; other indices match nothing.
    /// </summary>
    private bool IsValid(CaseTemplate caseTemplate, int type)
    {
        switch (type)
        {
            case 0:
            case 1:
            case 2:
                return (int)caseTemplate.caseType == type;
            case 3:
                return caseTemplate.isSouv;
            case 4:
                return (int)caseTemplate.caseType == type;
            default:
                return false;
        }
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
