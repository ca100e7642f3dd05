/*
 * Inventory screen that lists the player's weapon and sticker items, either for all items or for
 * one category, in a recycling vertical scroll. A top toggle chooses a mode, and a three-button
 * group acts on the current selection. OnShow subscribes to the inventory and toggle events that
 * OnHide removes; both events lead to OnDataChanged, which rebuilds the filtered weapons list,
 * clears selectedItems and refills the scroll, and the scroll then calls InitItem for each visible
 * cell. Item taps update selectedItems and relabel the buttons for the active mode, and
 * OnGroupButtonClicked routes the group buttons to sell, move or select-all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SkinsSubScreen : SubScreen, IWeaponContainer, IButtonGroupHandler
{
    [SerializeField] LoopVerticalScrollRect scroll;
    [SerializeField] Text textEmpty;
    [SerializeField] GameObject goMarketButton;
    [SerializeField] InventoryToggleButtons toggleButtons;
    [SerializeField] InventoryButtonGroup buttonGroup;

    /// <summary>
    /// Items picked by the user; reset whenever the list is rebuilt, so a selection never outlives
    /// a data change.
    /// </summary>
    List<Item> selectedItems = new List<Item>();
    List<WeaponItemUI> items;
    /// <summary>
    /// Filtered items currently listed; InitItem indexes into it, and selection counts are compared
    /// against its size.
    /// </summary>
    List<Item> weapons = new List<Item>();
    /// <summary>
    /// Top toggle index: 0 is move, 1 is sell and 3 is detail, while index 4 opens the filter
    /// instead of becoming a mode.
    /// </summary>
    int toggleState;
    GameFeature currentCategoryFeature;
    int category;

    protected override void OnShow(int extras)
    {
        // An extras value of 0 gives category -1, which means the whole inventory; an extras value
        // of 3 gives category 2.
        category = extras - 1;
       

        // Each show starts in detail mode with an empty button group.
        toggleState = 3;
        InitTopButtons();
        buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);

        selectedItems.Clear();

        EventManager.AddHandler(EVENT.INV_SKINS, OnDataChanged);
        EventManager.AddHandler(EVENT.TOGGLE_INVENTORY, OnToggleClicked);

        if (items == null)
        {
            items = new List<WeaponItemUI>();
        }

        OnDataChanged();
    }

    /// <summary>
    /// A category screen shows the Move label only once category 1 is unlocked, and blanks every
    /// label while its own category is locked; the all-items screen never offers Move. It also
    /// caches currentCategoryFeature, which OnDataChanged reads for the unlock message, so it has
    /// to run first.
    /// </summary>
    public void InitTopButtons()
    {
        if (category >= 0)
        {
            currentCategoryFeature = GamesConfig.GetCategoryFeature(category);

            if (GamesConfig.IsCategoryUnlocked(category))
            {
                if (GamesConfig.IsCategoryUnlocked(1))
                {
                    toggleButtons.Init(toggleState,
                        LocalizationManager.GetTranslation("Button.Move"),
                        LocalizationManager.GetTranslation("Button.Sell"),
                        string.Empty,
                        LocalizationManager.GetTranslation("Button.Detail"),
                        LocalizationManager.GetTranslation("Button.Setup"));
                }
                else
                {
                    toggleButtons.Init(toggleState,
                        string.Empty,
                        LocalizationManager.GetTranslation("Button.Sell"),
                        string.Empty,
                        LocalizationManager.GetTranslation("Button.Detail"),
                        LocalizationManager.GetTranslation("Button.Setup"));
                }
            }
            else
            {
                toggleButtons.Init(toggleState,
                     string.Empty,
                     string.Empty,
                     string.Empty,
                     string.Empty,
                     string.Empty);
            }
        }
        else
        {
            toggleButtons.Init(toggleState,
                        string.Empty,
                        LocalizationManager.GetTranslation("Button.Sell"),
                        string.Empty,
                        LocalizationManager.GetTranslation("Button.Detail"),
                        LocalizationManager.GetTranslation("Button.Setup"));
        }
    }





    protected override void OnHide()
    {
        base.OnHide();
        scroll.ClearCells();

        EventManager.RemoveHandler(EVENT.TOGGLE_INVENTORY, OnToggleClicked);
        EventManager.RemoveHandler(EVENT.INV_SKINS, OnDataChanged);
    }

    void OnToggleClicked()
    {
        int state = toggleButtons.GetSelectedButton();

        // The filter button is not a mode: after the dialog opens, the previous toggle is
        // reselected so toggleState stays unchanged.
        if (state == 4)
        {
            OnFilterClicked();
            toggleButtons.SelectButton(toggleState);
            return;
        }
        InitButtonGroup(state);

        toggleState = state;
        selectedItems.Clear();
        OnDataChanged();
    }

    /// <summary>
    /// States other than 0, 1 and 3 leave the group as it is.
    /// </summary>
    void InitButtonGroup(int selected)
    {
        if (selected == 3)
        {
            buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
        }
        else if (selected == 0)
        {
            InitButtonGroupStateMove();
        }
        else if (selected == 1)
        {
            InitButtonGroupStateSell();
        }
    }

    void InitButtonGroupStateSell()
    {
        // Button 0 sells for money and button 1, shown only with gambling unlocked, converts to
        // chips; both start red at a zero total, and button 2 is select-all.
        if (weapons.Count == 0)
        {
            buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            buttonGroup.Init(this,
                    string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(0)),
                    GamesConfig.IsGamblingUnlocked() ? string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"), Util.GetFormattedCoins(0)) : string.Empty,
                    LocalizationManager.GetTranslation("Button.SelectInv"));

            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 1);
        }
    }

    void InitButtonGroupStateMove()
    {
        if (weapons.Count == 0)
        {
            buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            buttonGroup.Init(this,
                 LocalizationManager.GetTranslation("Skins.Move0itm"),
                 string.Empty,
                 LocalizationManager.GetTranslation("Button.SelectInv"));

            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
        }
    }

    void OnDataChanged()
    {
        // contentController and enabled are set again on each rebuild so the scroll pulls cells
        // from this screen even after being cleared or disabled.
        scroll.ClearCells();
        scroll.contentController = this;

        if (!scroll.enabled) scroll.enabled = true;
        selectedItems.Clear();

        if (category != -1)
        {
            // The filtered list feeds the scroll, while the unfiltered categoryWeapons count
            // serves as the total in the filtered label.
            List<Item> categoryWeapons = Singleton<PlayerData>.Instance.Inventory.GetWeaponsByCategory(category);

            weapons = Singleton<PlayerData>.Instance.Inventory.ApplyFilter(categoryWeapons);


            scroll.totalCount = weapons.Count;

            if (GamesConfig.IsCategoryUnlocked(category))
            {

                textEmpty.enabled = weapons.Count == 0;

                if (textEmpty.enabled)
                {
                    textEmpty.text = LocalizationManager.GetTranslation("Category.empty");
                    goMarketButton.SetActive(true);

                    // A non-zero ShowOnly or any rarity filter counts as filtering; the label then
                    // receives the shown and total counts, e.g. 4 and 10.
                    if (Singleton<PlayerData>.Instance.Inventory.ShowOnly !=  0 || Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count > 0)
                    {
                        toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.Filtered"), weapons.Count, categoryWeapons.Count));
                    }
                    else
                    {
                        toggleButtons.InitFilter(string.Empty);
                    }
                }
                else
                {
                    goMarketButton.SetActive(false);

                    if (Singleton<PlayerData>.Instance.Inventory.ShowOnly != 0 || Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count > 0)
                    {
                        toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.Filtered"), weapons.Count, categoryWeapons.Count));
                    }
                    else
                    {
                        toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.TotalItemsCat"), weapons.Count));
                    }
                }

                // Button labels are rebuilt from the toggle so they match the new item count; for
                // example, an empty list leaves the group blank.
                InitButtonGroup(toggleButtons.GetSelectedButton());
            }
            else
            {
                // A locked category shows its unlock rank, taken from
                // currentCategoryFeature.unlockLevel, instead of items and leaves the button group
                // untouched.
                toggleButtons.InitFilter(string.Empty);
                textEmpty.enabled = true;
                textEmpty.text = string.Format(LocalizationManager.GetTranslation("Basic.UnlockAt"), LocalizationManager.GetTranslation("Rank." + currentCategoryFeature.unlockLevel));
                goMarketButton.SetActive(false);
            }
           

           


        }
        else
        {
            weapons = Singleton<PlayerData>.Instance.Inventory.ApplyFilter(Singleton<PlayerData>.Instance.Inventory.Weapons);

            scroll.totalCount = weapons.Count;

            textEmpty.enabled = weapons.Count == 0;

            if (textEmpty.enabled)
            {
                textEmpty.text = LocalizationManager.GetTranslation("Inventory.Empty");
                goMarketButton.SetActive(true);

                if (Singleton<PlayerData>.Instance.Inventory.ShowOnly != 0 || Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count > 0)
                {
                    toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.Filtered"), weapons.Count, Singleton<PlayerData>.Instance.Inventory.Weapons.Count));
                }
                else
                {
                    toggleButtons.InitFilter(string.Empty);
                }
            }
            else
            {
                goMarketButton.SetActive(false);

                if (Singleton<PlayerData>.Instance.Inventory.ShowOnly != 0 || Singleton<PlayerData>.Instance.Inventory.RarityFilter.Count > 0)
                {
                    toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.Filtered"), weapons.Count, Singleton<PlayerData>.Instance.Inventory.Weapons.Count));
                }
                else
                {
                    toggleButtons.InitFilter(string.Format(LocalizationManager.GetTranslation("Inventory.TotalItems"), weapons.Count));
                }
            }

            InitButtonGroup(toggleButtons.GetSelectedButton());
        }



        scroll.RefillCells();


    }

    public void OnFilterClicked()
    {
        BaseSceneManager<GameSceneManager>.Instance.DialogManager.ShowInventoryFilter(category);
        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
    }





    public void OnItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI)
    {

        Singleton<AudioManager>.Instance.PlaySound(Singleton<AudioManager>.Instance.soundMenuPositive);
       

        OnSelectItemClicked(isSelected, item, weaponItemUI);
    }

    /// <summary>
    /// selectedCount 0 resets both buttons to a zero total; the default sums the selected items.
    /// </summary>
    void SetButtonsPricesSell(int selectedCount = -1)
    {
        if (selectedCount == 0)
        {
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(0)), 0);

            if (GamesConfig.IsGamblingUnlocked())
            {
                buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 1);
                buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"), Util.GetFormattedCoins(0)), 1);
            }
        }
        else
        {
            // Weapons add stickerPrice on top of their price, and chips are the total times 100,
            // truncated; e.g. items priced 1.5 and 0.25 with a 0.5 sticker give 2.25 money or 225
            // chips.
            double total = 0;

            foreach (Item item in selectedItems)
            {
                if (item is WeaponItem)
                {
                    total += item.price + (item as WeaponItem).stickerPrice;
                }
                else
                {
                    total += item.price;
                }
            }

            buttonGroup.SetButton(Util.COLOR_BUTTON_GREEN, 0);
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(total)), 0);


            if (GamesConfig.IsGamblingUnlocked())
            {
                buttonGroup.SetButton(Util.COLOR_BUTTON_GREEN, 1);
                buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"), Util.GetFormattedCoins((int)(total * 100))), 1);
            }

        }
    }



    void OnSelectItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI)
    {
        // The Contains checks keep the list free of duplicates when a cell reports the same state
        // twice.
        if (isSelected && !selectedItems.Contains(item))
        {
            selectedItems.Add(item);
        }
        else if (!isSelected && selectedItems.Contains(item))
        {
            selectedItems.Remove(item);
        }

        // In detail mode the selection is still tracked, but the buttons are left alone.
        if (toggleState == 1)
        {
            if (selectedItems.Count == 0)
            {
                SetButtonsPricesSell(0);
                buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
            }
            else
            {
                // Button 2 reads Deselect only when the selection covers every listed item.
                if (selectedItems.Count != weapons.Count)
                {
                    buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
                }
                else
                {
                    buttonGroup.SetText(LocalizationManager.GetTranslation("Button.DeselectInv"), 2);
                }

                SetButtonsPricesSell();
            }
        }

        else if (toggleState == 0)
        {
            SetMoveUIButtons();
        }

    }

    /// <summary>
    /// Button 0 turns green once anything is selected, with a singular label for one item and a
    /// count-formatted label above that; button 2 offers deselect only when every listed item is
    /// selected.
    /// </summary>
    void SetMoveUIButtons()
    {
        if (selectedItems.Count == 0)
        {
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation("Skins.Move0itm"), 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
        }

        else if (selectedItems.Count == 1)
        {
            buttonGroup.SetButton(Util.COLOR_BUTTON_GREEN, 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation("Skins.Move1itm"), 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation(selectedItems.Count != weapons.Count ? "Button.SelectInv" : "Button.DeselectInv"), 2);
        }
        else
        {
            if (selectedItems.Count != weapons.Count)
            {
                buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
            }
            else
            {
                buttonGroup.SetText(LocalizationManager.GetTranslation("Button.DeselectInv"), 2);
            }

            buttonGroup.SetButton(Util.COLOR_BUTTON_GREEN, 0);
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Skins.MoveXitm"), selectedItems.Count), 0);
        }
    }

    public void InitItem(int index, WeaponItemUI weapon)
    {
        // index comes from the scroll and must be below weapons.Count, and any item that is not a
        // WeaponItem is treated as a sticker. Restoring the selected flag here keeps recycled
        // cells highlighted correctly.
        Item item = weapons[index];

        if (item is WeaponItem)
        {
            weapon.Init(Singleton<DatabaseManager>.Instance.GetWeapon(item.id), item as WeaponItem);
            weapon.SetSelected(selectedItems.Contains(item));
        }
        else
        {
            weapon.Init(Singleton<DatabaseManager>.Instance.GetSticker(item.id), item as StickerItem);
            weapon.SetSelected(selectedItems.Contains(item));
        }
        
    }

    void OnSellClicked(int btnIdx)
    {
        // Computes the same total the sell buttons display, so the payout matches the label:
        // btnIdx 0 pays money, and 1 pays the total times 100 in coins.
        double total = 0;

        foreach (Item item in selectedItems)
        {
            if (item is WeaponItem)
            {
                total += item.price + (item as WeaponItem).stickerPrice;
            }
            else
            {
                
                total += item.price;
            }
        }

        if (btnIdx == 0)
        {
            Singleton<PlayerData>.Instance.ChangeMoney((float)total, PlayerData.MoneyTypeEarn.Other);
            Singleton<ClicksTextController>.Instance.ShowTextPointerPos(Util.GetFormattedMoney(total), ClicksTextController.COLOR_MONEY, false);
        }
        else if (btnIdx == 1)
        {
            Singleton<PlayerData>.Instance.ChangeCoins((int)(total  * 100), true);
        }



      

        // The selected items leave the inventory whichever button paid out, and the rebuild that
        // follows clears the selection and shrinks the list.
        Singleton<PlayerData>.Instance.Inventory.RemoveWeapons(selectedItems);
       
        selectedItems.Clear();
        OnDataChanged();

        // If the sale emptied the list, all three buttons are blanked; otherwise they return to a
        // red zero total.
        if (weapons.Count == 0)
        {
            buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            
            buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
            buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.Sell.Format"), Util.GetFormattedMoney(0)), 0);
            buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);

            if (GamesConfig.IsGamblingUnlocked())
            {
                buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 1);
                buttonGroup.SetText(string.Format(LocalizationManager.GetTranslation("Button.ToChips.Format"), Util.GetFormattedCoins(0)), 1);
            }
        }
    }

    public void OnSelectAllClicked(int state)
    {
        // Acts as a toggle: when every listed item is already selected it clears the selection,
        // otherwise it adds the missing ones, e.g. 3 of 5 selected becomes 5 of 5. An empty list
        // counts as fully selected and stays empty.
        if (selectedItems.Count == weapons.Count)
        {
            selectedItems.Clear();

            //state == 0 on move , == 1 on Sell functionality

            if(state == 1)
            {
                SetButtonsPricesSell(0);
            }
            else if(state == 0)
            {
                SetMoveUIButtons();
            }
        }
        else
        {
            
            foreach (Item item in weapons)
            {
                if (!selectedItems.Contains(item))
                {
                    selectedItems.Add(item);
                }
            }

            if (state == 1)
            {
                SetButtonsPricesSell();
            }
            else if (state == 0)
            {
                SetMoveUIButtons();
            }
        }

        if (selectedItems.Count == weapons.Count)
        {
            buttonGroup.SetText(LocalizationManager.GetTranslation("Button.DeselectInv"), 2);
        }
        else
        {
            buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
        }

        // Only the cells are redrawn, not the list, so the filter result and the new selection are
        // kept; StopMovement halts any scroll inertia before the refill.
        scroll.ClearCells();
        scroll.contentController = this;
        scroll.totalCount = weapons.Count;
        scroll.StopMovement();
        scroll.RefillCells();
    }


    public void OnMoveClicked()
    {
        if (selectedItems.Count == 0) return;

        // The callback runs after the dialog returns a category. It moves the items selected at
        // that moment by writing their category directly, then rebuilds the list.
        Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowMoveItemsDialog(category, (int cat) =>
        {
            foreach (Item item in selectedItems)
            {
                item.category = cat;
            }

            selectedItems.Clear();
            OnDataChanged();

            // When nothing is left in the list the group is blanked; otherwise it returns to the
            // red zero-item move state.
            if (weapons.Count == 0)
            {
                buttonGroup.Init(this, string.Empty, string.Empty, string.Empty);
            }
            else
            {
                buttonGroup.Init(this,
                    LocalizationManager.GetTranslation("Skins.Move0itm"),
                    string.Empty,
                    string.Empty);
                buttonGroup.SetButton(Util.COLOR_BUTTON_RED, 0);
                buttonGroup.SetText(LocalizationManager.GetTranslation("Button.SelectInv"), 2);
            }
        });



    }

    public int GetToggleIndex()
    {
        return toggleState;
    }

    public void OnGroupButtonClicked(int idx)
    {
        // Button 2 is always select-all, while buttons 0 and 1 act only in sell or move mode, so
        // detail mode ignores them.
        if (idx != 2)
        {
            if (toggleState == 1)
            {
                OnSellClicked(idx);
            }
            else if (toggleState == 0)
            {
                OnMoveClicked();
            }
        }
        else
        {
            OnSelectAllClicked(toggleState);
        }
    }
}
