/*
 * Tests the inventory screens through scripted taps: the item detail dialog, multi-select selling
 * and moving, the filter and sort dialog, trade-ups, buying skins with chips, and pin sets. Each
 * test puts known items into the inventory with Cases.Give or AddWeapon, then runs Cases.Run
 * scripts of host commands. It checks both the printed texts and the objects in PlayerData. Many
 * taps address items by their index in the listed order, so the items given and any sort or filter
 * chosen before a tap decide which item it hits.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Opens the inventory from the main menu and waits one second so the screen is ready for later
    /// taps.
    /// </summary>
    private const string ToInventory = "tap MainMenuController.OnButtonPressed MainMenuButton#1; wait 1";

    [Fact]
    public void ItemDetailAppliesAStickerMovesTheItemAndSellsItForChipsOrMoney()
    {
        Cases.Start(2);
        WeaponItem famas = Cases.Give(28, 0.01f);
        Cases.Give(26, 0.2f);
        Cases.Inventory.AddWeapon(new StickerItem(2, 0.06, 2));
        // The FAMAS is listed first, so WeaponItemUI#0 opens its detail.
        string detail = Cases.Run(ToInventory + "; tap WeaponItemUI#0.OnClicked; wait 1; show CaseOpenResultDialog");
        Assert.Contains("tWeaponName: FAMAS | Teardown", detail);
        Assert.Contains("textSellBtn: Sell $0.86", detail);
        // The chips offer matches the sale price in cents: $0.86 becomes 86 chips.
        Assert.Contains("textChipsBtn: To chips 86", detail);

        Assert.Contains("textSubTitle: Free slots: 4", Cases.Run("tap CaseOpenResultDialog.OnStickerItemClicked 0; wait 1; show ApplyStickersDialog"));
        detail = Cases.Run("tap WeaponItemUI#3.OnClicked; tap ApplyStickersDialog.OnApplyPressed; wait 1; show CaseOpenResultDialog");
        Assert.Contains("textStickerSlots: Stickers 1/4", detail);
        // The applied sticker raises the price from $0.86 to $0.89. It also leaves the loose
        // sticker list empty and records sticker id 2 on the FAMAS.
        Assert.Contains("tPrice: $0.89", detail);
        Assert.Equal(new[] { 2 }, famas.stickers);
        Assert.Empty(Cases.Inventory.GetStickers());

        Cases.Run("tap CaseOpenResultDialog.OnMoveClicked; wait 1; tap MoveItemsDialog.OnMoveClicked; wait 1");
        Assert.Equal(1, famas.category);
        Cases.Run("tap WeaponItemUI#0.OnClicked; wait 1; tap CaseOpenResultDialog.OnChangeCoinsClicked; wait 1");
        // Exchanging the stickered FAMAS gives 89 chips, its $0.89 price in cents.
        Assert.Equal(89, PlayerData.Instance.CoinsValue);
        Cases.Run("tap WeaponItemUI#0.OnClicked; wait 1; tap CaseOpenResultDialog.OnSellClicked; wait 1");
        // Selling the remaining skin adds $0.29 to the starting $10.
        Assert.Equal(10.29f, PlayerData.Instance.MoneyValue, 3);
        // Nothing is left, because the sticker was used up and both skins are gone.
        Assert.Contains("textEmpty: Your inventory is empty.", World.Do("show SkinsSubScreen"));
    }

    [Fact]
    public void InventorySellsSelectedItemsForMoneyAndChipsMovesThemAndRenamesACategory()
    {
        Cases.Start(2);
        foreach (float f in new[] { 0.01f, 0.1f, 0.2f, 0.5f, 0.6f })
            Cases.Give(26, f);
        // Side menu entry 3 is locked at this rank.
        Assert.Contains("Unlocks at Silver Elite", Cases.Run(ToInventory + "; tap InventoryScreen.OnSideMenuBtnClicked 3; wait 1; show SkinsSubScreen"));
        Assert.Contains("textFilter: 5 items in this category", Cases.Run("tap InventoryScreen.OnSideMenuBtnClicked 1; wait 1; show SkinsSubScreen"));

        // Toggle 1 turns on selection. The two items selected first together sell for $0.99, or 99
        // chips.
        string buttons = Cases.Run("tap InventoryToggleButtons.OnButtonClicked 1; tap WeaponItemUI#0.OnClicked; tap WeaponItemUI#1.OnClicked; show InventoryButtonGroup");
        Assert.Contains("textButtons0: Sell $0.99", buttons);
        Assert.Contains("textButtons1: To chips 99", buttons);
        // Button 1 turns the pair into chips. Then one more item is selected and button 0 sells
        // it, adding $0.29 and leaving 2 of the 5 skins.
        Cases.Run("tap InventoryButtonGroup.OnButtonClicked 1; tap WeaponItemUI#0.OnClicked; tap InventoryButtonGroup.OnButtonClicked 0");
        Assert.Equal(99, PlayerData.Instance.CoinsValue);
        Assert.Equal(10.29f, PlayerData.Instance.MoneyValue, 3);
        Assert.Equal(2, Cases.Inventory.Weapons.Count);

        Cases.Run("tap InventoryToggleButtons.OnButtonClicked 0; tap WeaponItemUI#0.OnClicked; tap InventoryButtonGroup.OnButtonClicked 0; wait 1; tap MoveItemsDialog.OnMoveClicked; wait 1");
        // Moving the selected first item puts it in category 1 and keeps the other in 0.
        Assert.Equal(new[] { 1, 0 }, Cases.Inventory.Weapons.Select(w => w.category));
        // Reads the group's private image array by reflection to check that its third button is
        // shown.
        Image[] groupButtons = (Image[])typeof(InventoryButtonGroup).GetField("imgButtons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(World.Get<InventoryButtonGroup>());
        Assert.True(groupButtons[2].gameObject.activeSelf);

        Cases.Run("tap InventoryScreen.OnSideMenuBtnClicked 2; wait 1; tap InventoryToggleButtons.OnButtonClicked 4; wait 1; tap InputField.set_text Long_guns; tap InventoryFilterDialog.OnRenamePressed; wait 1");
        // The typed name "Long_guns" appears as "LONG GUNS" on the category tab.
        Assert.Contains("texts2: LONG GUNS", World.Do("show InventoryScreen"));
        Assert.Contains("textFilter: 1 items in this category", World.Do("show SkinsSubScreen"));
    }

    [Fact]
    public void FilterShowsOnlyTheChosenKindAndRaritiesAndSortOrdersByPriceRarityOrDate()
    {
        Cases.Start();
        WeaponItem restricted = Cases.Give(44, 0.5f);
        WeaponItem statTrak = Cases.Give(26, 0.01f, true);
        WeaponItem plain = Cases.Give(28, 0.01f);
        WeaponItem souvenir = WeaponGenerator.Generate(DatabaseManager.Instance.GetWeapon(10), false, true, 0.01f);
        StickerItem sticker = new StickerItem(6, 1.5, 4);
        Cases.Inventory.AddWeapon(souvenir);
        Cases.Inventory.AddWeapon(sticker);
        Cases.Run(ToInventory);
        // Each call reopens the filter dialog, applies the taps, and returns the filtered list.
        // Settings stay between calls until Defaults is pressed.
        System.Func<string, Item[]> filter = taps =>
        {
            Cases.Run("tap InventoryToggleButtons.OnButtonClicked 4; wait 1; " + taps + "; tap InventoryFilterDialog.OnApplyPressed; wait 1");
            return Cases.Inventory.ApplyFilter(Cases.Inventory.Weapons).ToArray();
        };

        // This is the unsorted, unfiltered order that the sorted results are compared against.
        Assert.Equal(new Item[] { sticker, statTrak, restricted, plain, souvenir }, Cases.Inventory.Weapons);
        Assert.Equal(new Item[] { sticker, restricted, statTrak, plain, souvenir }, filter("tap InventoryFilterDialog.OnSortButtonPressed 1"));
        Assert.Equal(new Item[] { sticker, souvenir, plain, statTrak, restricted }, filter("tap InventoryFilterDialog.OnSortButtonPressed 2"));
        Assert.Equal(new Item[] { statTrak }, filter("tap InventoryFilterDialog.OnShowOnlyButtonPressed 1"));
        // The count text reports the filtered items against all 5.
        Assert.Contains("textFilter: Shown 1 of 5 items", World.Do("show SkinsSubScreen"));
        Assert.Equal(new Item[] { souvenir }, filter("tap InventoryFilterDialog.OnShowOnlyButtonPressed 2"));
        Assert.Equal(new Item[] { sticker }, filter("tap InventoryFilterDialog.OnShowOnlyButtonPressed 3"));
        // Defaults clears the kind filter first, so only the rarity filter applies.
        Assert.Equal(new Item[] { sticker, souvenir, restricted }, filter("tap InventoryFilterDialog.OnDefaultsPressed; tap InventoryFilterDialog.OnRarityFilterBtnPressed 2"));
        Assert.Equal(5, filter("tap InventoryFilterDialog.OnDefaultsPressed").Length);
    }

    [Fact]
    public void TradeUpTurnsTenSkinsOfOneGradeIntoOneOfTheNextAtTheirAverageFloat()
    {
        Cases.Start(4);
        WeaponItem statTrak = Cases.Give(26, 0.9f, true);
        for (int i = 0; i < 10; i++)
            Cases.Give(i % 2 == 0 ? 26 : 28, 0.1f + 0.04f * i);
        string shown = Cases.Run(ToInventory + "; tap InventoryScreen.OnSideMenuBtnClicked 7; wait 1; tap InventoryToggleButtons.OnButtonClicked 2; wait 1; show TradeupSubScreen");
        Assert.Contains("textButtons0: Selected 0/10", shown);

        // The StatTrak skin is second by price; a plain skin next to it is refused.
        Assert.Contains("textButtons0: Selected 1/10", Cases.Run("tap WeaponItemUI#1.OnClicked; tap WeaponItemUI#0.OnClicked; show InventoryButtonGroup"));
        // Tapping the StatTrak skin again deselects it, which frees the selection for plain skins.
        Cases.Run("tap WeaponItemUI#1.OnClicked");
        for (int i = 0; i <= 9; i++)
            Cases.Run("tap WeaponItemUI#" + (i == 0 ? 0 : i + 1) + ".OnClicked");
        Assert.Contains("textButtons0: Make trade-up", World.Do("show InventoryButtonGroup"));
        Cases.Run("tap InventoryButtonGroup.OnButtonClicked 0");

        WeaponItem reward = (WeaponItem)Cases.Inventory.Weapons.Single(w => w != statTrak);
        WeaponTemplate wt = DatabaseManager.Instance.GetWeapon(reward.id);
        Assert.Equal(3, reward.rarity);
        Assert.Contains(reward.id, DatabaseManager.Instance.GetCase(1).items);
        Assert.False(reward.statrak);
        // The reward's float is the 0.28 average mapped onto its own wear range: minWear +
        // (maxWear - minWear) × 0.28.
        Assert.Equal((wt.maxWear - wt.minWear) * 0.28f + wt.minWear, reward.floatVal, 4);
        // The trade-up grants 50 XP on top of the XP that rank 3 starts with.
        Assert.Equal(RankController.XP_VALUES[3] + 50, PlayerData.Instance.Xp.Value);
    }

    [Fact]
    public void SellChipsBuysASkinAtTheChosenWearOnlyWithEnoughChips()
    {
        Cases.Start();
        PlayerData.Instance.ChangeCoins(30);
        // Starts with 30 chips. The first skin costs between 13 and 36 chips, depending on wear.
        Assert.Contains("textPrice: 13 - 36", Cases.Run("tap MainMenuController.OnButtonPressed MainMenuButton#10; wait 1; show WeaponItemUI#0"));
        string prices = Cases.Run("tap WeaponItemUI#0.OnClicked; wait 1; show BuyWeaponDialog");
        Assert.Contains("items0/textPrice: 36", prices);
        Assert.Contains("items4/textPrice: 13", prices);
        // The 36-chip wear costs more than 30 chips, so it is refused and nothing changes.
        Cases.Run("tap BuyWeaponDialogItem#0.OnButtonClicked");
        Assert.Equal(30, PlayerData.Instance.CoinsValue);
        Assert.Empty(Cases.Inventory.Weapons);

        Cases.Run("tap BuyWeaponDialogItem#4.OnButtonClicked; wait 1");
        WeaponItem bought = (WeaponItem)Cases.Inventory.Weapons.Single();
        // The 13-chip wear is bought: 30 − 13 leaves 17.
        Assert.Equal(17, PlayerData.Instance.CoinsValue);
        Assert.Equal("Forest Leaves", DatabaseManager.Instance.GetWeapon(bought.id).skinNames[0]);
        Assert.Equal("BS", Util.GetWeaponWearShort(bought.floatVal));
        Assert.Equal(0.11, bought.price, 3);
        Assert.False(Cases.Dialogs.IsActivated);
    }

    [Fact]
    public void PinsTakeOwnedItemsAndPayTheRewardOnlyForACompleteSet()
    {
        Cases.Start();
        Cases.Give(10, 0.2f);
        Cases.Give(16, 0.2f);
        Cases.Run("tap MainMenuController.OnButtonPressed MainMenuButton#9; wait 1; tap AchievementsScreen.OnSideMenuBtnClicked 4; wait 1");
        // Opening and closing another pin first checks that the dialog closes cleanly before the
        // set under test is opened.
        Cases.Run("tap PinItemUI#2.OnOpenPressed; wait 1; tap PinDetailDialog.OnClosePressed; wait 1");
        string set = Cases.Run("tap PinItemUI#0.OnOpenPressed; wait 1; show PinDetailDialog");
        Assert.Equal(3, set.Split('\n').Count(l => l.Contains("textDesc")));
        Assert.Contains("textButton: Not owned", set);

        // Adds the two owned skins to the set and claims. The set then shows 2/3 and takes the
        // items, but pays nothing while it is incomplete.
        set = Cases.Run("tap PinWeaponUI#0.OnButtonPressed; tap PinWeaponUI#1.OnButtonPressed; tap PinDetailDialog.OnClaimPressed; show PinDetailDialog");
        Assert.Contains("textTitle: Lake 2/3", set);
        Assert.Empty(Cases.Inventory.Weapons);
        Assert.Equal(10f, PlayerData.Instance.MoneyValue, 3);

        Cases.Give(22, 0.2f);
        Cases.Run("tap PinDetailDialog.OnClosePressed; wait 1; tap PinItemUI#0.OnOpenPressed; wait 1; tap PinWeaponUI#2.OnButtonPressed; tap PinDetailDialog.OnClaimPressed; tap PinDetailDialog.OnClosePressed; wait 1");
        // The third skin completes the set and the claim pays $1, from 10 to 11.
        Assert.Equal(11f, PlayerData.Instance.MoneyValue, 3);
        Assert.True(PlayerData.Instance.Pins.IsCollected(1));
        Assert.Contains("textCollected: 3/3", World.Do("show PinItemUI#0"));
    }
}
