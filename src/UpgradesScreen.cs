using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Upgrades by category (side menu index = UpgradeItem.category), each row with its level, value
/// and price. Buying pays the price in money and saves the new level at once.
/// </summary>
public class UpgradesScreen : BaseScreen
{
    [SerializeField] private SideMenuText sideMenu;
    [SerializeField] private RectTransform contentParent;
    [SerializeField] private UpgradeItemUI itemPrefab;

    private List<UpgradeItemUI> itemUIs = new List<UpgradeItemUI>();
    private int currIdx;

    /// <summary>
    /// Highest rank, as in RankDialog; upgrades are listed by their unlock rank up to it.
    /// </summary>
    private const int MAX_RANK = 17;

    protected override void Init()
    {
        sideMenu.Init(currIdx, -20f, 0);
        SetContent();
    }

    public void OnSideMenuBtnClicked(int index)
    {
        if (index == sideMenu.ActiveIdx)
        {
            return;
        }

        sideMenu.OnButtonClick(index);
        currIdx = index;
        SetContent();
    }

    private void SetContent()
    {
        int idx = 0;
        for (int rank = 0; rank <= MAX_RANK; rank++)
        {
            foreach (UpgradeItem upgrade in Singleton<PlayerData>.Instance.Upgrades.GetUpgradesAtUnlockLevel(rank))
            {
                if (upgrade.category != currIdx)
                {
                    continue;
                }

                if (idx >= itemUIs.Count)
                {
                    itemUIs.Add(Instantiate(itemPrefab, contentParent, false));
                }
                itemUIs[idx].gameObject.SetActive(true);
                itemUIs[idx].Init(upgrade, this);
                idx++;
            }
        }

        for (int i = idx; i < itemUIs.Count; i++)
        {
            itemUIs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refused while locked, at the max level or without enough money.
    /// </summary>
    public void OnUpgradeClicked(UpgradeItem upgrade)
    {
        float price = upgrade.GetCurrentPrice();
        if (!upgrade.IsUnlocked() || upgrade.currLevel >= upgrade.maxLevel || Singleton<PlayerData>.Instance.MoneyValue < price)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
            return;
        }

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
        Singleton<PlayerData>.Instance.ChangeMoney(-price, PlayerData.MoneyTypeEarn.Other);
        Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(price), ClicksTextController.COLOR_MONEY_NEG);

        upgrade.Upgrade();
        upgrade.Save();
        Analytics.LogUpgrade(upgrade.key, upgrade.currLevel);

        // Other rows may change colour now that there is less money.
        SetContent();
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
