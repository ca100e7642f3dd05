/*
 * Lists the weapons of one category in a recycling vertical scroll. Choosing a side-menu tab sets
 * currType, and InitData loads that category from DatabaseManager, sorted by rarity descending and
 * then by lowest price. SetContent resets the scroll with this screen as its content controller.
 * The scroll then calls InitItem for each cell it shows, which fills the cell and a chip value
 * range worked out from the weapon's prices. Clicking an item opens the buy dialog for its
 * template.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;

public class SellScreen : BaseScreen, IWeaponContainer {
    /// <summary>
    /// The side-menu index is cast straight to this enum, so the tab order must match the
    /// declaration order.
    /// </summary>
    private enum Types {
        Cheap,
        Mid,
        High,
        Knives, // Melee
        Gloves
    }

    [SerializeField]
    private LoopVerticalScrollRect scroll;
    [SerializeField]
    private SideMenuText sideMenu;

    private List<WeaponTemplate> items = new List<WeaponTemplate>();
    private Types currType = Types.Cheap;

    protected override string GetTitle() {
        return "Sell Chips";
    }

    protected override void Init() {
        sideMenu.Init((int)currType, -20);
        SetContent(currType);
    }

    public override bool OnBackPressed() {
        return true;
    }

    public void OnSideMenuBtnClicked(int index) {
        // Clicking the active tab again does not reload the list.
        if (index == sideMenu.ActiveIdx) {
            return;
        } 

        sideMenu.OnButtonClick(index);

        currType = (Types)index;
        SetContent(currType);
    }

    private void SetContent(Types type) {
        InitData(type);
        
        scroll.ClearCells();
        scroll.contentController = this;
        scroll.totalCount = items.Count;
        // The scroll is enabled only after its controller and count are set, so it builds cells
        // from the new data.
        if (!scroll.enabled) {
            scroll.enabled = true;
        }
    }

    private void InitData(Types type) {
        items.Clear();
        WeaponList list = DatabaseManager.Instance.GetWeaponList((int)type);
        for (int i = 0; i < list.ids.Length; i++) {
            items.Add(DatabaseManager.Instance.GetWeapon(list.ids[i]));
        }
        // Higher rarity comes first, and equal rarities are listed from the cheapest minimum price
        // up.
        items = items.OrderByDescending(c => c.rarity).ThenBy(c => c.GetMinPrice()).ToList<WeaponTemplate>();
    }

    public void InitItem(int index, WeaponItemUI weapon) {
        weapon.Init(items[index], null);

        double maxPriceChip = 0;
        // Zero prices are skipped for the minimum. If every price is zero, the minimum is zero too.
        double minPriceChip = double.MaxValue;
        for (int i = 0; i < weapon.weaponTemplate.prices.Length; i++) {
            if (weapon.weaponTemplate.prices[i] > maxPriceChip) {
                maxPriceChip = weapon.weaponTemplate.prices[i];
            }

            if (weapon.weaponTemplate.prices[i] < minPriceChip && weapon.weaponTemplate.prices[i] > 0) {
                minPriceChip = weapon.weaponTemplate.prices[i];
            }
        }

        // Also covers an empty prices array, which leaves the minimum at double.MaxValue.
        if (minPriceChip == double.MaxValue) {
            minPriceChip = 0;
        }

        // Each price is multiplied by 120 and truncated, so a price of 1.25 shows 150 chips.
        weapon.SetChipsValue((int)(minPriceChip * 120f), (int)(maxPriceChip * 120f));
    }

    public void OnItemClicked(bool isSelected, Item weapon, WeaponItemUI item) {
        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        SceneManager.Instance.GetActiveSceneDialogManager().ShowBuyDialog(item.weaponTemplate);
    }

    public int GetToggleIndex() {
        return 4;
    }
}
