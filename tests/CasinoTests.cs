/*
 * Runs the gambling modes from the main menu through to payouts, with the Casino helper doing the
 * shared steps. Casino.Start plays the game to a given rank and adds money, Menu opens the
 * gambling screen afresh, and Enter picks a sub-mode before entering the casino scene. Each test
 * then taps the mode's buttons, waits for the animation to end, and checks the coins or inventory
 * against the shown result. Number reads a value from the shown text for tests whose outcome is
 * random.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts the game for the casino jobs: the first-start dialogs answered, a rank reached through XP, money given.
/// </summary>
public static class Casino
{
    public static void Start(int rank, float money = 0)
    {
        // Money is added on top of what the game starts with, which the tests below take as 10.
        Play.Start(rank);
        PlayerData.Instance.ChangeMoney(money);
        World.Do("wait 1");
    }

    public static void CloseDialogs()
    {
        string shown;
        // Escape or the GDPR OK is sent until no dialog is shown, at most 10 times.
        for (int i = 0; i < 10 && (shown = World.Do("show DialogManager")) != ""; i++)
        {
            World.Do(shown.Contains("GDPRDialog") ? "tap GDPRDialog.OnOkPressed" : "key escape");
            World.Do("wait 1");
        }
    }

    /// <summary>
    /// The gambling menu from the bottom menu (the games screen first, so the menu opens afresh).
    /// </summary>
    public static string Menu()
    {
        // Opening the games screen first makes the gambling menu open afresh.
        World.Do("tap MainMenuController.OnButtonPressed MainMenuButton#0");
        World.Do("wait 1");
        World.Do("tap MainMenuController.OnButtonPressed MainMenuButton#8");
        World.Do("wait 1");
        return World.Do("show GamblingScreen");
    }

    /// <summary>
    /// The casino scene in sub-mode 0 jackpot, 1 roulette or 2 crash.
    /// </summary>
    public static void Enter(int mode)
    {
        Menu();
        // The small button picks the sub-mode before the main button enters the casino scene.
        World.Do("tap CasinoItemUI#1.OnSmallBtnClicked " + mode);
        World.Do("tap CasinoItemUI#1.OnButtonClicked");
        World.Do("wait 5");
    }

    public static int Coins { get { return PlayerData.Instance.CoinsValue; } }

    public static int Number(string shown, string pattern)
    {
        // Group 1 holds a number whose thousands are split by spaces, as in "1 300", so the spaces
        // are removed before parsing.
        return int.Parse(Regex.Match(shown, pattern).Groups[1].Value.Replace(" ", ""));
    }
}

public class CasinoTests
{
    [Fact]
    public void GamblingMenuLocksModesByRankAndEntersEachModeAndBack()
    {
        Casino.Start(0);
        // At rank 0 three modes show their unlock rank.
        Assert.Equal(3, Regex.Matches(Casino.Menu(), "Unlocks at").Count);
        World.Do("tap CasinoItemUI#1.OnButtonClicked");
        World.Do("wait 5");
        // Tapping a locked mode leaves the game in the game scene.
        Assert.Equal("game", World.Scene);

        // The XP of rank index 12 unlocks every mode.
        PlayerDataHelper.ChangeXP((int)RankController.XP_VALUES[12]);
        World.Do("wait 1");
        Casino.CloseDialogs();
        Assert.DoesNotContain("Unlocks at", Casino.Menu());
        for (int mode = 0; mode < 3; mode++)
        {
            Casino.Enter(mode);
            Assert.Equal("casino", World.Scene);
            // Each sub-mode makes its own screen active: jackpot, roulette or crash.
            BaseScreen screen = mode == 0 ? World.Get<JackpotScreen>() : mode == 1 ? World.Get<RouletteScreen>() : (BaseScreen)World.Get<CrashScreen>();
            Assert.Equal(BaseScreen.State.Active, screen.CurrState);
            World.Do("key escape");
            World.Do("wait 5");
            Assert.Equal("game", World.Scene);
        }

        Casino.Menu();
        World.Do("tap CasinoItemUI#0.OnButtonClicked");
        World.Do("wait 1");
        Assert.Equal(BaseScreen.State.Active, World.Get<SkinsJackpotScreen>().CurrState);
        World.Do("key escape");
        World.Do("wait 1");
        World.Do("tap CasinoItemUI#2.OnButtonClicked");
        World.Do("wait 1");
        Assert.Equal(BaseScreen.State.Active, World.Get<CaseBattleScreen>().CurrState);
        World.Do("key escape");
        World.Do("wait 1");
        Assert.Equal(BaseScreen.State.Active, World.Get<GamblingScreen>().CurrState);
    }

    [Fact]
    public void BuyingChipsSpendsMoneyForChips()
    {
        Casino.Start(2, 90);
        Casino.Enter(1);
        World.Do("tap RouletteScreen.OnBuyChipsClicked");
        World.Do("wait 1");
        World.Do("tap BuyChipsDialog.OnAddClicked 1000");
        string shown = World.Do("show BuyChipsDialog");
        Assert.Contains("textChipsBalance: 1 000", shown);
        // 1000 chips cost 12.00, so the 100 (10 plus 90) drops to 88.
        Assert.Contains("textMoneyBalance: $88.00", shown);
        World.Do("tap BuyChipsDialog.OnConfirmPressed");
        World.Do("wait 1");
        Assert.Equal(1000, Casino.Coins);
        Assert.Equal(88f, PlayerData.Instance.MoneyValue, 3);
        Assert.Contains("tCoins: 1 000", World.Do("show CasinoSceneManager"));
    }

    [Fact]
    public void RouletteSpinWinsOrLosesTheBet()
    {
        Casino.Start(2);
        Casino.Enter(1);
        PlayerData.Instance.ChangeCoins(1000);
        World.Do("tap RouletteScreen.OnPlusClicked 100");
        World.Do("tap RouletteScreen.Onx2Clicked");
        World.Do("tap RouletteScreen.OnHalfClicked");
        // The buttons take the bet from 100 to 200 and back to 100 before betting.
        World.Do("tap RouletteScreen.OnBetClicked 1");
        Assert.True(RouletteScreen.isInProgress);
        World.Do("wait 6");
        string shown = World.Do("show RouletteScreen");
        Assert.Contains("textBet: 100", shown);
        // The spin either pays back twice the bet, a gain of 100, or loses it.
        Assert.Equal(shown.Contains("You won!") ? 1100 : 900, Casino.Coins);
        Assert.Contains(shown.Contains("You won!") ? "textPopupValue: 100" : "You lost!", shown);
    }

    [Fact]
    public void JackpotRoundGivesTheBankToTheWinner()
    {
        Casino.Start(5);
        Casino.Enter(0);
        PlayerData.Instance.ChangeCoins(1000);
        World.Do("tap JackpotScreen.OnPlusClicked 100");
        World.Do("tap JackpotScreen.OnPlaceBetPressed");
        World.Do("wait 2.5");
        Assert.Contains("Player 2:", World.Do("show JackpotScreen"));
        World.Do("wait 16");
        string shown = World.Do("show JackpotScreen");
        int bank = Casino.Number(shown, "Bank: ([0-9 ]+)");
        // A bank above the player's own 100 shows that other players bet too.
        Assert.True(bank > 100);
        if (shown.Contains("You won"))
            Assert.Equal(900 + bank, Casino.Coins);
        else
            Assert.Equal(900, Casino.Coins);
        Assert.Equal(1f, PlayerData.Instance.Stats.GetStat((int)StatsList.JackpotPlayed).Value);
    }

    [Fact]
    public void CrashCashesOutOrLosesTheBet()
    {
        Casino.Start(8);
        Casino.Enter(2);
        PlayerData.Instance.ChangeCoins(1000);
        World.Do("tap CrashScreen.OnPlusClicked 100");
        World.Do("tap CrashScreen.OnPlayClicked");
        Assert.Equal(900, Casino.Coins);
        World.Do("wait 0.5");
        World.Do("tap CrashScreen.OnPlayClicked");
        string shown = World.Do("show CrashScreen");
        int won = shown.Contains("You won") ? Casino.Number(shown, "You won ([0-9 ]+)") : 0;
        // A cash-out pays more than the bet, and a crash shows where it crashed.
        Assert.True(won == 0 ? shown.Contains("Crashed at") : won > 100);
        Assert.Equal(900 + won, Casino.Coins);

        World.Do("tap CrashScreen.OnPlayClicked");
        World.Do("wait 40");
        Assert.Contains("Crashed at", World.Do("show CrashScreen"));
        // The second round is left to run until it crashes, losing another 100.
        Assert.Equal(800 + won, Casino.Coins);
    }

    [Fact]
    public void SkinsJackpotBetsPickedItemsAndTheWinnerTakesAll()
    {
        Casino.Start(11);
        for (int i = 0; i < 3; i++)
            PlayerData.Instance.Inventory.AddWeapons(new Item[] { WeaponGenerator.Generate(DatabaseManager.Instance.GetRandomWeaponTemplate(1f, 10f), false, false, 1f, 10f, true) });
        Casino.Menu();
        World.Do("tap CasinoItemUI#0.OnButtonClicked");
        World.Do("wait 1");
        World.Do("tap SkinsJackpotScreen.OnRoomClicked 1");
        World.Do("wait 1");
        World.Do("tap WeaponItemUI#0.OnClicked");
        World.Do("tap WeaponItemUI#1.OnClicked");
        Assert.Contains("Bet 2 items", World.Do("show JackpotSelectDialog"));
        World.Do("tap JackpotSelectDialog.OnBuyClicked");
        World.Do("wait 2");
        Assert.Contains("Waiting for players", World.Do("show SkinsJackpotScreen"));
        World.Do("wait 16");
        string shown = World.Do("show SkinsJackpotScreen");
        int players = Regex.Matches(shown, "Player [0-9]:").Count;
        Assert.InRange(players, 3, 9);
        if (shown.Contains("You won"))
            Assert.True(PlayerData.Instance.Inventory.Weapons.Count >= 1 + 2 + players - 1);
        else
            Assert.Single(PlayerData.Instance.Inventory.Weapons);
    }

    [Fact]
    public void CaseBattlePaysRollsTheRoundsAndTheWinnerGetsBothSides()
    {
        Casino.Start(13, 100);
        Casino.Menu();
        World.Do("tap CasinoItemUI#2.OnButtonClicked");
        World.Do("wait 1");
        World.Do("tap CaseBattleSelectItem#3.OnClick");
        // The fourth case costs 18.00.
        Assert.Contains("textPrice: $18.00", World.Do("show CaseBattleSelect"));
        World.Do("tap CaseBattleSelect.OnStartClicked");
        // The 10 plus 100, less 18.
        Assert.Equal(92f, PlayerData.Instance.MoneyValue, 3);
        Assert.Contains("Roll 1/5", World.Do("show CaseBattleRoll"));
        string shown = "";
        // The loop runs until a result shows, at most 8 rolls.
        for (int round = 0; round < 8 && !shown.Contains("You "); round++)
        {
            World.Do("tap CaseBattleRoll.OnRollClicked");
            World.Do("wait 7");
            shown = World.Do("show CaseBattleRoll");
        }
        bool won = World.Get<CaseBattlePlayerUI>(0).CurrValue > World.Get<CaseBattlePlayerUI>(1).CurrValue;
        Assert.Contains(won ? "You won!" : "You lost!", shown);
        // The winner gets both sides' rewards.
        int items = World.Get<CaseBattlePlayerUI>(0).Rewards.Count * 2;
        World.Do("tap CaseBattleRoll.OnRollClicked");
        Assert.Equal(CaseBattleScreen.BattleState.Menu, CaseBattleScreen.currState);
        // A loss leaves no weapons, since the inventory was empty.
        Assert.Equal(won ? items : 0, PlayerData.Instance.Inventory.Weapons.Count);
    }
}
