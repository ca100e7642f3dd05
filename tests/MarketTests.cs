/*
 * Buys, sells and opens cases through the market, the new case dialog and the cases tab. The Cases
 * helper is shared with the inventory tests. Cases.Start wraps Play.Start and asserts that the
 * rank was reached. Run feeds ';'-separated host commands to World.Do one by one and keeps only
 * the last printout. Give generates a skin from its template at a chosen float and adds it to the
 * inventory. CloseDialogs presses back until no dialog is active.
 */
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// A first start with its prompts answered (profile, then ads consent), at a rank reached through XP with the rank
/// dialogs closed by the back key, and a few shorthands for the case and item tests.
/// </summary>
internal static class Cases
{
    public static PlayerInventory Inventory { get { return PlayerData.Instance.Inventory; } }

    public static DialogManager Dialogs { get { return BaseSceneManager<GameSceneManager>.Instance.DialogManager; } }

    public static void Start(int rank = 0)
    {
        Play.Start(rank);
        // Fails at once if the requested rank was not reached, so later asserts do not depend on a
        // wrong starting rank.
        Assert.Equal(rank, PlayerData.Instance.Rank.Value);
    }

    public static void CloseDialogs()
    {
        // Presses back at most ten times, so a dialog that never closes cannot loop forever.
        for (int i = 0; i < 10 && Dialogs.IsActivated; i++)
            Run("key escape; wait 1");
    }

    /// <summary>
    /// Host commands separated by ';'; returns what the last one printed.
    /// </summary>
    public static string Run(string script)
    {
        string output = "";
        // The text of each command is passed as split, including any space after a ';'.
        foreach (string command in script.Split(';'))
            output = World.Do(command);
        return output;
    }

    public static WeaponItem Give(int id, float floatVal, bool statrak = false)
    {
        // Builds a non-souvenir skin from template id at the given float, optionally StatTrak, and
        // adds it to the inventory. It returns the item, so tests can check it later.
        WeaponItem item = WeaponGenerator.Generate(DatabaseManager.Instance.GetWeapon(id), statrak, false, floatVal);
        Inventory.AddWeapon(item);
        return item;
    }
}

public class MarketTests
{
    [Fact]
    public void MarketBuysCasesWithMoneyAndShowsTheContentsWithAPriceTable()
    {
        Cases.Start();
        Cases.Run("tap MainMenuController.OnMarketButtonPressed; wait 1; tap MarketScreen.OnSideMenuBtnClicked 3; wait 1");
        Assert.Contains("title: Lake Collection", World.Do("show MarketItemUI#0"));
        Cases.Run("tap MarketItemUI#0.OnButtonClicked");
        // The Lake Collection costs $0.20: 10 − 0.20 = 9.8.
        Assert.Equal(9.8f, PlayerData.Instance.MoneyValue, 3);
        // The bought collection is stored under key -38 in the case counts.
        Assert.Equal(1, Cases.Inventory.Cases[-38]);

        // Five Starter Cases cost $10, more than is left; the Falcon Case is affordable but locked.
        Cases.Run("tap MarketScreen.OnSideMenuBtnClicked 0; wait 1; tap MarketScreen.OnControlItemClick 1");
        Assert.Contains("buyPrice: $10.00", World.Do("show MarketItemUI#0"));
        // The $10 purchase is refused and leaves money at 9.8. The control is then set back to one
        // case.
        Cases.Run("tap MarketItemUI#0.OnButtonClicked; tap MarketScreen.OnControlItemClick 0");
        Assert.Contains("desc: Unlocks at Silver II", Cases.Run("tap MarketItemUI#3.OnButtonClicked; show MarketItemUI#3"));
        Assert.Equal(9.8f, PlayerData.Instance.MoneyValue, 3);
        Assert.Single(Cases.Inventory.Cases);
        Cases.Run("tap MarketItemUI#0.OnButtonClicked");
        // One Starter Case costs $2: 9.8 − 2 = 7.8.
        Assert.Equal(7.8f, PlayerData.Instance.MoneyValue, 3);
        Assert.Equal(1, Cases.Inventory.Cases[1]);

        string contents = Cases.Run("tap MarketItemUI#0.OnDetailClicked; wait 1; show CaseDetailDialog");
        Assert.Contains("textTitle: Starter Case", contents);
        Assert.Contains("textCount: Weapon: 8", contents);
        Assert.Contains("text: Gut Knife | Safari Mesh", contents);
        Assert.Contains("textProbability: 1.46 %", contents);
        string prices = Cases.Run("tap ItemUISimple#7.OnClick; wait 1; show PriceDetailPopup");
        // The price table lists one price per wear, from $65.00 down to $24.70.
        Assert.Contains("Standard | $65.00 | $45.50 | $32.50 | $27.30 | $24.70", prices);
        // The StatTrak price is 2.1 times the standard $65.00.
        Assert.Contains("StatTrak | $136.50", prices);
    }

    [Fact]
    public void NewCaseDialogSellsTheCasesJustAddedOrOpensThem()
    {
        Cases.Start();
        Cases.Inventory.ChangeCaseCount(2, 2);
        string shown = Cases.Run("wait 1; show NewCaseDialog");
        Assert.Contains("textTitle: Breeze Case", shown);
        Assert.Contains("textCount: 2", shown);
        // Two Breeze Cases sell for $3.80, $1.90 each, which brings money to 13.8.
        Assert.Contains("textSell: Sell $3.80", shown);
        Cases.Run("tap NewCaseDialog.OnSellClicked; wait 1");
        Assert.Equal(13.8f, PlayerData.Instance.MoneyValue, 3);
        Assert.Empty(Cases.Inventory.Cases);

        Cases.Inventory.ChangeCaseCount(2, 1);
        Assert.Contains("text: Breeze Case", Cases.Run("wait 1; tap NewCaseDialog.OnOpenPressed; wait 1; show CaseOpenDialog"));
        Assert.Equal(Dialog.Type.CaseOpen, Cases.Dialogs.activeDialogType);
        Cases.CloseDialogs();
        // Opening the dialog and then closing it without rolling leaves the case in the inventory.
        Assert.Equal(1, Cases.Inventory.Cases[2]);
    }

    [Fact]
    public void OpeningCasesFromTheCasesTabRollsTheChosenCountAndConfirms()
    {
        Cases.Start();
        Cases.Inventory.ChangeCaseCount(1, 4, false);
        string tab = Cases.Run("tap MainMenuController.OnButtonPressed MainMenuButton#1; wait 1; tap InventoryScreen.OnSideMenuBtnClicked 6; wait 1; show CasesSubScreen");
        Assert.Contains("textTitle: Starter Case", tab);
        Assert.Contains("textCount: 4x", tab);
        Assert.Contains("textButtonFast: Open 4 fast", Cases.Run("tap CaseItemUI#0.OnClick; wait 1; show CaseOpenDialog"));

        // The items are granted when the roll starts; Confirm only closes.
        Assert.Contains("textButton: Rolling...", Cases.Run("tap CaseOpenDialog.OnChangeCountPressed 3; tap CaseOpenDialog.OnRollClicked; show CaseOpenDialog"));
        // Rolling 3 of the 4 cases grants 3 skins at once, leaves 1 case, and gives 10 XP per
        // case.
        Assert.Equal(3, Cases.Inventory.Weapons.Count);
        Assert.Equal(1, Cases.Inventory.Cases[1]);
        Assert.Equal(30, PlayerData.Instance.Xp.Value);
        Assert.Contains("textButton: Confirm", Cases.Run("wait 6; show CaseOpenDialog"));
        Assert.Contains("textCount: 1x", Cases.Run("tap CaseOpenDialog.OnRollClicked; wait 1; show CasesSubScreen"));
        Assert.False(Cases.Dialogs.IsActivated);
    }

    [Fact]
    public void FastOpenSendsAPlayerWithoutPremiumToTheShopAndOpensEveryCaseForAPremiumOne()
    {
        Cases.Start();
        Cases.Inventory.ChangeCaseCount(1, 2, false);
        Cases.Run("tap MainMenuController.OnButtonPressed MainMenuButton#1; wait 1; tap InventoryScreen.OnSideMenuBtnClicked 6; wait 1");
        Cases.Run("tap CaseItemUI#0.OnClick; wait 1; tap CaseOpenDialog.OnFastOpenClicked; wait 1");
        // Without premium, fast open shows the shop and opens no cases.
        Assert.Equal(BaseScreen.State.Active, World.Get<ShopDialog>().CurrState);
        Assert.Equal(2, Cases.Inventory.Cases[1]);

        // Premium bought in that shop (the store answers paid for this test only) brings three cases with it.
        StandInStore.AnswerPaid = true;
        Cases.Run("tap ShopPremiumItemUI.OnBuyPressed; wait 1");
        Assert.True(PlayerData.Instance.PremiumMember.Value);
        Cases.CloseDialogs();
        Cases.Run("tap MainMenuController.OnButtonPressed MainMenuButton#1; wait 1; tap CaseItemUI#0.OnClick; wait 1; tap CaseOpenDialog.OnFastOpenClicked; wait 1");
        // With premium, fast open opens both Starter Cases at once. This leaves two skins and
        // removes the key from the counts.
        Assert.Equal(2, Cases.Inventory.Weapons.Count);
        Assert.False(Cases.Inventory.Cases.ContainsKey(1));
        Assert.Equal(2, World.Do("show MultipleNewItemsDialog").Split('\n').Count(l => l.Contains("weaponName")));
    }
}
