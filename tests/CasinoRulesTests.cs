/*
 * Checks the casino rules with exact numbers: roulette payouts and bet caps, the jackpot's
 * weighted winner and cancel penalty, the price of chips, tie rounds in case battles, and the rank
 * lock on crash. Spin picks a UnityEngine.Random seed so the wheel's first draw lands on a chosen
 * result, which makes each roulette payout deterministic. The other tests repeat random draws and
 * check the counts against ranges wide enough for chance.
 */
using System.Collections.Generic;
using Xunit;

public class CasinoRulesTests
{
    /// <summary>
    /// A spin that lands on result: the wheel's draw is the first after the seed, so the seed is picked for it.
    /// </summary>
    private static string Spin(int type, int result)
    {
        // Tries seeds 1, 2, 3 and so on until the first draw of Range(0, 15) after the seed equals
        // the wanted result, from 0 to 14.
        int seed = 0;
        do
            UnityEngine.Random.InitState(++seed);
        while (UnityEngine.Random.Range(0, 15) != result);
        // The search used the seed's first draw, so the seed is set again to let the wheel make
        // that same draw.
        UnityEngine.Random.InitState(seed);
        World.Do("tap RouletteScreen.OnBetClicked " + type);
        World.Do("wait 6");
        // The test expects the spin's result at index 4 of the history.
        Assert.Equal(result, PlayerData.Instance.rouletteHistory[4]);
        return World.Do("show RouletteScreen");
    }

    [Fact]
    public void RoulettePaysFourteenOnZeroAndTwoOnRedOrBlueAndCapsTheBet()
    {
        Casino.Start(2);
        Casino.Enter(1);
        PlayerData.Instance.ChangeCoins(1000);
        World.Do("tap RouletteScreen.OnPlusClicked 100");
        // Bet 100 on type 0 landing on 0 pays 14 times: 1000 - 100 + 1400 = 2300, a gain of 1300
        // in the popup.
        Assert.Contains("textPopupValue: 1 300", Spin(0, 0));
        Assert.Equal(2300, Casino.Coins);
        Assert.Contains("You won!", Spin(1, 7));
        // A win on type 1 pays twice the bet, a gain of 100.
        Assert.Equal(2400, Casino.Coins);
        Spin(2, 4);
        Assert.Equal(2500, Casino.Coins);
        // Result 0 loses a type 2 bet: 2500 - 100.
        Assert.Contains("You lost!", Spin(2, 0));
        Assert.Equal(2400, Casino.Coins);

        // A bet above the balance is the balance; losing it all leaves a bet of 0 and records the whole loss.
        World.Do("tap RouletteScreen.OnPlusClicked 100000");
        // The bet is capped at the balance, 2400.
        Assert.Contains("textBet: 2 400", World.Do("show RouletteScreen"));
        // Losing the whole balance leaves a bet of 0.
        Assert.Contains("textBet: 0", Spin(1, 2));
        Assert.Equal(0, Casino.Coins);
        // The lost stat adds up both losses: 100 + 2400.
        Assert.Equal(2500f, PlayerData.Instance.Stats.GetStat((int)StatsList.RouletteLost).Value);

        PlayerData.Instance.ChangeCoins(600000);
        World.Do("tap RouletteScreen.OnMaxClicked");
        string shown = World.Do("show RouletteScreen");
        // With 600000 coins the max bet stops at 500000.
        Assert.Contains("textBet: 500 000", shown);
        Assert.Contains("The highest bet is 500 000", shown);
    }

    [Fact]
    public void JackpotWinnerIsDrawnByBetShareAndCancellingCostsFivePercent()
    {
        Casino.Start(5);
        Casino.Enter(0);
        JackpotRoll roll = World.Get<JackpotRoll>();
        int[] wins = new int[3];
        for (int i = 0; i < 1000; i++)
        {
            // Bets of 700, 200 and 100 out of a bank of 1000 should make players win about 70, 20
            // and 10 percent of the draws.
            roll.InitData(new List<int> { 700, 200, 100 }, 1000);
            wins[roll.WinningPlayer]++;
        }
        // For 700 expected wins the spread is about 14.5, so ±50 leaves room for chance.
        Assert.InRange(wins[0], 650, 750);
        Assert.InRange(wins[1], 160, 240);
        Assert.InRange(wins[2], 70, 130);

        // The penalty is 5% of the bet, truncated, at least 1; the bet itself is not taken.
        PlayerData.Instance.ChangeCoins(1000);
        World.Do("tap JackpotScreen.OnPlusClicked 19");
        World.Do("tap JackpotScreen.OnPlaceBetPressed");
        // 5 % of 19 is 0.95, truncated to 0 and raised to the least penalty of 1.
        Assert.Contains("Leaving costs 1", World.Do("show JackpotScreen"));
        World.Do("wait 1.5");
        World.Do("tap JackpotScreen.OnPlaceBetPressed");
        Assert.Contains("The round was restarted.", World.Do("show JackpotScreen"));
        // Only the penalty is taken, so 1000 - 1 = 999.
        Assert.Equal(999, Casino.Coins);
        World.Do("tap JackpotScreen.OnPlusClicked 5000");
        World.Do("tap JackpotScreen.OnPlaceBetPressed");
        // The bet is capped at the 999 balance; 5 % of 999 is 49.95, truncated to 49.
        Assert.Contains("Leaving costs 49", World.Do("show JackpotScreen"));
        World.Do("tap JackpotScreen.OnPlaceBetPressed");
        // 999 - 49 = 950, and the round is no longer in progress.
        Assert.Equal(950, Casino.Coins);
        Assert.False(JackpotScreen.isInProgress);
    }

    [Fact]
    public void HundredChipsCostOneTwentyAndTheRestOfTheMoneyIsConverted()
    {
        Casino.Start(2, 2);
        Casino.Enter(1);
        World.Do("tap RouletteScreen.OnBuyChipsClicked");
        World.Do("wait 1");
        World.Do("tap BuyChipsDialog.OnAddClicked 500");
        World.Do("key escape");
        World.Do("wait 1");
        Assert.Equal(0, Casino.Coins);
        // Escape closes the dialog without buying, so the money stays at 12: the starting 10 plus
        // 2.
        Assert.Equal(12f, PlayerData.Instance.MoneyValue, 3);

        World.Do("tap RouletteScreen.OnBuyChipsClicked");
        World.Do("wait 1");
        World.Do("tap BuyChipsDialog.OnAddClicked 500");
        World.Do("tap BuyChipsDialog.OnTimesTwoClicked");
        // 1000 chips at 1.20 per hundred cost 12.00, the whole balance.
        Assert.Contains("textMoneyBalance: $0.00", World.Do("show BuyChipsDialog"));
        World.Do("tap BuyChipsDialog.OnConfirmPressed");
        World.Do("wait 1");
        Assert.Equal(1000, Casino.Coins);
        Assert.Equal(0f, PlayerData.Instance.MoneyValue, 3);

        // Money short of the amount: 0.50 left buys the 41 chips the dialog shows.
        PlayerData.Instance.ChangeMoney(0.5f);
        World.Do("tap RouletteScreen.OnBuyChipsClicked");
        World.Do("wait 1");
        World.Do("tap BuyChipsDialog.OnAddClicked 100");
        // 0.50 buys 0.50 / 1.20 × 100 = 41.67 chips, rounded down to 41.
        Assert.Contains("textChipsBalance: 1 041", World.Do("show BuyChipsDialog"));
        World.Do("tap BuyChipsDialog.OnConfirmPressed");
        World.Do("wait 1");
        Assert.Equal(1041, Casino.Coins);
        Assert.Equal(0f, PlayerData.Instance.MoneyValue, 3);
    }

    /// <summary>
    /// Battles are played until one ends level (about one in twenty): then deciding rounds are rolled until one side
    /// is ahead.
    /// </summary>
    [Fact]
    public void BattleThatEndsLevelGetsDecidingRounds()
    {
        Casino.Start(13, 3000);
        Casino.Menu();
        World.Do("tap CasinoItemUI#2.OnButtonClicked");
        World.Do("wait 1");
        CaseBattlePlayerUI player = World.Get<CaseBattlePlayerUI>(0), opponent = World.Get<CaseBattlePlayerUI>(1);
        bool tie = false;
        int battles = 0;
        // The loop stops at the first tie or after 200 battles.
        while (!tie && battles++ < 200)
        {
            World.Do("tap CaseBattleSelect.OnStartClicked");
            string shown = "";
            while (!shown.Contains("You ") && !shown.Contains("Draw"))
            {
                World.Do("tap CaseBattleRoll.OnRollClicked");
                World.Do("wait 7");
                shown = World.Do("show CaseBattleRoll");
            }
            // Level after the 3 rounds: deciding rounds until one side is ahead.
            for (int round = 4; shown.Contains("Draw! Roll again"); round++)
            {
                tie = true;
                // A tie means both sides' values are equal before the deciding roll.
                Assert.Equal(player.CurrValue, opponent.CurrValue);
                World.Do("tap CaseBattleRoll.OnRollClicked");
                World.Do("wait 7");
                // Each deciding roll adds one reward after the third round.
                Assert.Equal(round, player.Rewards.Count);
                shown = World.Do("show CaseBattleRoll");
            }
            // Once one side is ahead, the message matches the higher value.
            Assert.Contains(player.CurrValue > opponent.CurrValue ? "You won!" : "You lost!", shown);
            World.Do("tap CaseBattleRoll.OnRollClicked");
            Casino.CloseDialogs();
        }
        Assert.True(tie);
    }

    [Fact]
    public void CrashIsLockedBelowRankEightAndPlaysOnceItIsReached()
    {
        Casino.Start(7);
        Casino.Enter(1);
        PlayerData.Instance.ChangeCoins(1000);
        Play.Menu(ScreenManager.ScreenType.Crash);
        Assert.Equal("CasinoSceneManager/ScreenManager/CrashScreen/textLocked: The crash game unlocks at Gold Nova III",
            World.Do("show CrashScreen"));

        // The XP of rank index 7 unlocks crash; the screens are switched away and back so the
        // screen opens again unlocked.
        PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[7]);
        World.Do("wait 1");
        Casino.CloseDialogs();
        Play.Menu(ScreenManager.ScreenType.Roulette);
        Play.Menu(ScreenManager.ScreenType.Crash);
        Assert.DoesNotContain("unlocks at", World.Do("show CrashScreen"));
        World.Do("tap CrashScreen.OnPlusClicked 100");
        World.Do("tap CrashScreen.OnPlayClicked");
        // The bet of 100 is taken when the game starts: 1000 - 100.
        Assert.Equal(900, Casino.Coins);
    }
}
