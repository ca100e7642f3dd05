/*
 * Lists the player's tradeable weapons of one rarity and collects a selection of ten for a
 * trade-up. OnShow subscribes to the inventory and toggle events, and OnHide removes them. Each
 * change reruns OnDataChanged, which rebuilds the filtered list, the empty text and the action
 * button before refilling the scroll view. Cells call back through InitItem and OnItemClicked, and
 * OnTradeUpClicked hands the ten selected items to a TradeUpContract.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class TradeupSubScreen : SubScreen, IWeaponContainer, IButtonGroupHandler
{
    [SerializeField] private LoopVerticalScrollRect scroll;
    [SerializeField] private Text textEmpty;
    [SerializeField] private GameObject goMarketButton;
    [SerializeField] private InventoryToggleButtons toggleButtons;
    [SerializeField] private InventoryButtonGroup buttonGroup;
    private int currentToggleIndex;
    private List<WeaponItem> weapons = new List<WeaponItem>();
    /// <summary>
    /// Items picked for the next contract, capped at ten, all sharing the first item's StatTrak
    /// flag.
    /// </summary>
    private List<Item> selectedItems = new List<Item>();

    protected override void OnShow(int extras)
    {
        EventManager.AddHandler(EVENT.INV_SKINS, OnDataChanged);
        EventManager.AddHandler(EVENT.TOGGLE_INVENTORY, OnToggleClicked);
        toggleButtons.Init(currentToggleIndex, LocalizationManager.GetTranslation("Tradeup.White"), LocalizationManager.GetTranslation("Tradeup.Lblue"), LocalizationManager.GetTranslation("Tradeup.Blue"), 
           LocalizationManager.GetTranslation("Tradeup.Purple"), LocalizationManager.GetTranslation("Tradeup.Pink"), string.Empty);
        toggleButtons.InitFilter(string.Empty);
        OnDataChanged();
    }

    protected override void OnHide()
    {
        base.OnHide();
        scroll.ClearCells();
        EventManager.RemoveHandler(EVENT.TOGGLE_INVENTORY, OnToggleClicked);
        EventManager.RemoveHandler(EVENT.INV_SKINS, OnDataChanged);
    }

    private void OnDataChanged()
    {
        scroll.ClearCells();
        // The scroll view gets this screen as its content controller, which is the
        // IWeaponContainer the cells call back.
        scroll.contentController = this;
        if (!scroll.enabled)
        {
            scroll.enabled = true;
        }

        // While the feature is locked, the empty text shows the rank needed to unlock it and the
        // button group gets no labels.
        if (!GamesConfig.GetFeature(GameFeature.Type.TradeUp).IsUnlocked())
        {
            textEmpty.text = string.Format(LocalizationManager.GetTranslation("TradeUp.Locked"), LocalizationManager.GetTranslation("Rank." + GamesConfig.GetFeature(GameFeature.Type.TradeUp).unlockLevel));
            textEmpty.enabled = true;
            goMarketButton.SetActive(false);
            buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            SetTradeableItems();
            scroll.totalCount = weapons.Count;
            textEmpty.enabled = weapons.Count == 0;

            if (textEmpty.enabled)
            {
                textEmpty.text = LocalizationManager.GetTranslation("Skins.NoTradeableItems");
                goMarketButton.SetActive(true);
            }
            else
            {
                goMarketButton.SetActive(false);
            }

            if (weapons.Count > 0)
            {
                buttonGroup.Init(this, string.Format(LocalizationManager.GetTranslation("Skins.Selected"), 0, 10), string.Empty, string.Empty);
                buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            }
            else
            {
                buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
            }
        }

        // Refilling from index 0 redraws the cells from the top, and InitItem re-marks items still
        // in selectedItems.
        scroll.RefillCells(0);
    }

    private void SetTradeableItems()
    {
        weapons.Clear();
        int rarityFilter = GetRarityFilter();
        for (int i = 0; i < Singleton<PlayerData>.Instance.Inventory.Weapons.Count; i++)
        {
            if (Singleton<PlayerData>.Instance.Inventory.Weapons[i] is WeaponItem)
            {
                WeaponItem current = (WeaponItem) Singleton<PlayerData>.Instance.Inventory.Weapons[i];
                WeaponTemplate template = Singleton<DatabaseManager>.Instance.GetWeapon(current.id);
                // Only weapon items of the filtered rarity that are not souvenirs and whose
                // template allows trade-ups are listed.
                if (template.isTradeup && !current.souvenier && current.rarity == rarityFilter)
                {
                    weapons.Add(current);
                }
            }
        }
    }

    private int GetRarityFilter()
    {
        // Toggle index 5 is folded onto rarity 4, and any other index is used as the rarity
        // itself; for example, index 2 lists rarity 2.
        if (currentToggleIndex == 5)
        {
            return 4;
        }
        return currentToggleIndex;
    }

    private void OnToggleClicked()
    {
        currentToggleIndex = toggleButtons.GetSelectedButton();
        // Clearing the selection on a tab change keeps every selected item in the rarity now
        // shown, and TradeUpContract takes the target rarity from the first item alone.
        selectedItems.Clear();
        OnDataChanged();
    }

    public int GetToggleIndex()
    {
        // Always 0, which WeaponItemUI.OnClicked treats as a selection toggle for every cell on
        // this screen.
        return 0;
    }

    public void InitItem(int index, WeaponItemUI weapon)
    {
        if (weapons[index] != null)
        {
            weapon.Init(Singleton<DatabaseManager>.Instance.GetWeapon(weapons[index].id), weapons[index]);
            weapon.SetSelected(selectedItems.Contains(weapons[index]));
        }
    }

    public void OnGroupButtonClicked(int idx)
    {
        if (idx == 0)
        {
            OnTradeUpClicked();
        }
    }

    public void OnTradeUpClicked()
    {
        // Exactly ten items are required; any other count only plays the negative sound.
        if (selectedItems.Count == 10)
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
            TradeUpContract contract = new TradeUpContract();
            for (var i = 0; i < selectedItems.Count; i++)
            {
                contract.AddItem((WeaponItem) selectedItems[i]);
            }

            // Make removes the selected weapons and adds the reward, so afterwards the selection
            // is emptied, the button is reset to a count of 0 and the list is rebuilt.
            contract.Make();
            selectedItems.Clear();
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Skins.Selected"), selectedItems.Count, 10), 0);
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            OnDataChanged();
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
        }
    }

    public void OnItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI)
    {
        WeaponItem weaponItem = (WeaponItem) item;
        // A full selection refuses further picks and unticks the cell the player just checked.
        if (selectedItems.Count == 10 && isSelected)
        {
            weaponItemUI.SetSelected(false);
            return;
        }

        // The first pick sets the StatTrak mode, and later picks are accepted only if their
        // StatTrak flag equals the first item's. Otherwise the cell is unticked and the negative
        // sound plays.
        if (isSelected && !selectedItems.Contains(item))
        {
            if (selectedItems.Count == 0)
            {
                selectedItems.Add(item);
            }
            else if ((((WeaponItem) selectedItems[0]).statrak && weaponItem.statrak) || (!((WeaponItem)selectedItems[0]).statrak && !weaponItem.statrak))
            {
                selectedItems.Add(item);
            }
            else
            {
                weaponItemUI.SetSelected(false);
                Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuNegative);
                return;
            }
        }
        else if (!isSelected && selectedItems.Contains(item))
        {
            // Deselecting removes the item; a deselect for an item not in the list changes only
            // the button text.
            selectedItems.Remove(item);
        }


        // At ten items the button turns green with the trade-up label. Below that it stays red and
        // fills the Skins.Selected format with the count and 10.
        if (selectedItems.Count == 10)
        {
            buttonGroup.SetButton(Util.COLOR_BUTTON_GREEN, 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation("Button.MakeTradeup"), 0);
        }
        else
        {
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Skins.Selected"), selectedItems.Count, 10), 0);
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
        }
    }
}
