/*
 * Drives the earning games and rewards end to end through the Play and World helpers. Each test
 * starts a fresh session with Play.Start, taps handlers by name, waits simulated seconds, and
 * checks money, stats and the printed texts of screens and dialogs. The private helpers do the
 * work the tests repeat. Fly steers a flappy run, Code and Claim read the defuse digits and dollar
 * labels, Roll and Tap seed a clicker tap and measure its pay, Spin sorts a wheel result by what
 * changed in the player's data, and DailyFill reads the daily button's fill.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Scr = ScreenManager.ScreenType;

public class EarnTests
{
    [Fact]
    public void FlappyCoinsPayAndABoxEndsTheRunWithItsResult()
    {
        Play.Start(rank: 1);
        Play.Do("tap GamesItem#1.OnButtonClicked", "wait 5");
        Assert.Equal("flappy", World.Scene);
        // Three coins at $0.01 each give the x3 and $0.03 texts asserted below.
        string shown = Fly(3);
        Assert.Contains("textCoins: x3", shown);
        Assert.Contains("textMoney: $0.03", shown);
        Assert.Contains("textButtonVideo: Watch a video for $0.03", shown);

        // The video pays the run's money once more; retry starts a new run that hangs in place until its first tap
        // and plays like the first, and back before a run's first tap leaves.
        Play.Do("tap FlappyResultDialog.OnRewardClicked", "wait 1");
        // Worked number: $10 at start, plus $0.03 from the coins, plus $0.03 again from the video,
        // gives 10.06.
        Assert.Equal(10.06f, Play.Money, 3);
        Assert.DoesNotContain("textButtonVideo", World.Do("show FlappyResultDialog"));
        // An empty DialogManager printout means the result dialog has closed and nothing else is
        // open.
        Assert.Equal("", Play.Do("tap FlappyResultDialog.OnResetClicked", "wait 1", "show DialogManager"));
        Assert.Equal(0f, World.Get<FlappyPlayer>().transform.position.y);
        shown = Fly(2);
        Assert.Contains("textCoins: x2", shown);
        Assert.Contains("textButtonVideo: Watch a video for $0.02", shown);
        // The second run adds its $0.02 on top of the earlier 10.06.
        Assert.Equal(10.08f, Play.Money, 3);
        Play.Do("tap FlappyResultDialog.OnResetClicked", "wait 1", "key escape", "wait 5");
        Assert.Equal("game", World.Scene);
    }

    /// <summary>
    /// A flappy run from its first tap: steers for the next coin still to take until that many more are paid, then
    /// falls; the result dialog's texts.
    /// </summary>
    private static string Fly(int coins)
    {
        // The target is the money on entry plus one cent per coin, less 1e-4 so float sums that
        // land just under it still stop the loop. Example: $10.00 and 3 coins gives 10.0299.
        float paid = Play.Money + coins * 0.01f - 1e-4f;
        World.Do("touch");
        FlappyPlayer player = World.Get<FlappyPlayer>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // The loop ends once the coins are paid, or after 900 frames so a run that misses coins
        // cannot loop forever.
        for (int frame = 0; frame < 900 && Play.Money < paid; frame++)
        {
            // Takes the nearest box whose x plus 0.9 is still ahead of the player, which skips
            // boxes already passed. First throws if none is left.
            Box box = Host.All<Box>().Where(b => b.transform.position.x + 0.9f > player.transform.position.x).OrderBy(b => b.transform.position.x).First();
            // The coin is the first trigger collider under the box. Passing true also searches
            // inactive children.
            Transform coin = box.GetComponentsInChildren<BoxCollider2D>(true).First(c => c.isTrigger).transform;
            // Flaps only when the player is more than 0.3 below the coin and not rising. Otherwise
            // it lets one 0.03 s step pass, so flaps cannot stack within one rise.
            World.Do(player.transform.position.y < coin.position.y - 0.3f && body.velocity.y <= 0 ? "touch" : "wait 0.03");
        }
        // With no more taps the player falls, and six seconds lets the run end and the result
        // dialog show.
        World.Do("wait 6");
        return World.Do("show FlappyResultDialog");
    }

    /// <summary>
    /// Returns the last space-separated word of the Paper printout, which the tests type digit by
    /// digit as the bomb's code.
    /// </summary>
    private static string Code()
    {
        string paper = World.Do("show Paper");
        return paper.Substring(paper.LastIndexOf(' ') + 1);
    }

    /// <summary>
    /// Parses the number after the first '$' up to a space or newline. Invariant culture keeps '.'
    /// as the decimal point. Example: "textBtnMenu: Claim $0.05 more" gives 0.05.
    /// </summary>
    private static float Claim(string label)
    {
        return float.Parse(label.Substring(label.IndexOf('$') + 1).Split(' ', '\n')[0], System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void DefuseTakesTheCodeAndPaysTheClaimedPoints()
    {
        Play.Start(rank: 3);
        Play.Do("tap GamesItem#2.OnButtonClicked", "wait 9");
        Assert.Equal("defuse", World.Scene);
        Assert.Contains("textLevel: Level 1", World.Do("show DefuseController"));
        foreach (char digit in Code())
            World.Do("tap Bomb.OnKeyClicked " + digit);
        World.Do("wait 1");
        string shown = World.Do("show GameResultDialog");
        Assert.Contains("textTitle: Level completed", shown);
        float money = Claim(shown.Split('\n').First(l => l.Contains("textBtnMenu")));
        World.Do("tap GameResultDialog.OnMenuClicked");
        // The 0.006 tolerance allows for the label's cent rounding.
        Assert.Equal(10f + money, Play.Money, 0.006f);
        Assert.Contains("textBtnMenu: Menu", World.Do("show GameResultDialog"));

        // Next after a claim starts at level 1 again; level 1 solved, level 2 failed by a wrong key.
        Play.Do("tap GameResultDialog.OnNextClicked", "wait 5");
        foreach (char digit in Code())
            World.Do("tap Bomb.OnKeyClicked " + digit);
        Assert.Contains("textLevel: Level 2", Play.Do("wait 1", "tap GameResultDialog.OnNextClicked", "wait 5", "show DefuseController"));
        // A wrong key is the code's first digit plus one, wrapped mod 10, so '9' becomes '0'.
        Play.Do("tap Bomb.OnKeyClicked " + (char)('0' + (Code()[0] - '0' + 1) % 10), "wait 1");
        shown = World.Do("show GameResultDialog");
        Assert.Contains("textTitle: Level failed", shown);
        Assert.Contains("textBtnNext: Try again", shown);
        float total = Claim(shown.Split('\n').First(l => l.Contains("textVideo")));
        Play.Do("tap GameResultDialog.OnVideoClicked", "wait 1");
        // Two rounded claims are summed, so the tolerance is roughly doubled to 0.011.
        Assert.Equal(10f + money + total, Play.Money, 0.011f);
        // Three bombs were played: level 1, level 1 again after the claim, and level 2. The
        // highest level reached is 2.
        Assert.Equal(3f, Play.Stat(StatsList.DefuseBombs));
        Assert.Equal(2f, Play.Stat(StatsList.DefuseMaxLevel));

        // A boost held when level 1 fails, where no video is offered, is kept.
        PlayerData.Instance.Boosts.ChangeDefuse(1);
        Play.Do("tap GameResultDialog.OnNextClicked", "wait 5");
        Play.Do("tap Bomb.OnKeyClicked " + (char)('0' + (Code()[0] - '0' + 1) % 10), "wait 1");
        Assert.Contains("textTitle: Level failed", World.Do("show GameResultDialog"));
        // The boost is checked while the failed dialog is still open.
        Assert.True(PlayerData.Instance.Boosts.IsAvailableDefuse());
        Play.Do("tap GameResultDialog.OnMenuClicked", "wait 5");
        Assert.Equal("game", World.Scene);
    }

    /// <summary>Seeds the random numbers so that the next clicker tap is (or is not) a critical one.</summary>
    private static void Roll(bool critical, float chance = 0.01f)
    {
        // Tries seeds from 0 upward with no bound until the first draw in [0, 1] falls on the
        // wanted side of chance. For a critical at 0.01 this takes on the order of a hundred
        // seeds.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if ((UnityEngine.Random.Range(0f, 1f) <= chance) == critical)
            {
                // Re-seeding with the same seed makes the next Random call repeat the draw just
                // tested.
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }

    /// <summary>The money one tap on the clicker's money pays.</summary>
    private static float Tap(bool critical = false)
    {
        float before = Play.Money;
        Roll(critical);
        World.Do("tap ClickerScreen.OnClickMoney");
        return Play.Money - before;
    }

    [Fact]
    public void ClickerPaysTapsAndFillsTheCaseBarUpToACase()
    {
        Play.Start();
        PlayerPrefs.SetFloat("clccasepr", 0.997f);
        Play.Do("tap GamesItem#0.OnButtonClicked", "wait 1");
        // Worked number: the base tap pays 0.001.
        Assert.Equal(0.001f, Tap(), 5);
        Roll(false);
        // The bar starts from the 0.997 stored just above. One case tap shows 99.80 % and the next
        // shows 100.00 %, a step of 0.001 each.
        Assert.Contains("textCaseProg: 99.80 %", Play.Do("tap ClickerScreen.OnClickCase", "show ClickerScreen"));
        Assert.Contains("textCaseProg: 100.00 %", Play.Do("tap ClickerScreen.OnClickCase", "show ClickerScreen"));

        Play.Do("tap ClickerScreen.OnCaseBtnClicked", "wait 1");
        // Claiming the full bar adds exactly one case of any kind and resets the bar to 0.
        Assert.Equal(1, PlayerData.Instance.Inventory.Cases.Values.Sum());
        Assert.Contains("textCaseProg: 0.00 %", World.Do("show ClickerScreen"));
        Assert.NotEqual("", World.Do("show NewCaseDialog"));
        Assert.Equal(1f, PlayerData.Instance.Stats.GetStat(103).Value);
        // Two back presses close the new case dialog and then the clicker, leaving the games
        // screen active.
        Play.Do("key escape", "wait 1", "key escape", "wait 1");
        Assert.Equal(BaseScreen.State.Active, World.Get<GamesScreen>().CurrState);
    }

    [Fact]
    public void ChainedTapsRaiseTheComboToItsCapAndCriticalsAndBoostsMultiply()
    {
        Play.Start();
        Play.Do("tap GamesItem#0.OnButtonClicked", "wait 1");
        // Taps with no frame between them are chained: every 10th adds 0.1 to the combo, up to 1.5.
        for (int i = 1; i < 10; i++)
            Assert.Equal(0.001f, Tap(), 5);
        // The 10th chained tap pays 0.0011, a combo of 1.1 on the 0.001 base.
        Assert.Equal(0.0011f, Tap(), 5);
        for (int i = 11; i < 60; i++)
            Tap();
        // By the 60th tap the combo reaches 1.5, and 0.001 × 1.5 gives 0.0015.
        Assert.Equal(0.0015f, Tap(), 5);
        Assert.Contains("1.50x (1.50)", World.Do("show ClickerScreen"));
        // A critical at the capped combo pays 0.0075, five times 0.0015.
        Assert.Equal(0.0075f, Tap(critical: true), 5);
        // A second without a tap drops the combo.
        World.Do("wait 1.1");
        Assert.Equal(0.001f, Tap(), 5);

        // Each boost charge doubles one tap, critical or not, and is used up by it.
        PlayerData.Instance.Boosts.ChangeClicker(2);
        // A boost charge doubles a plain tap, from 0.001 to 0.002.
        Assert.Equal(0.002f, Tap(), 5);
        // A critical with the last charge pays 0.001 × 5 × 2 = 0.01, because the combo was reset
        // by the wait.
        Assert.Equal(0.01f, Tap(critical: true), 5);
        Assert.False(PlayerData.Instance.Boosts.IsAvailableClicker());
        // With both charges spent the tap pays the base again.
        Assert.Equal(0.001f, Tap(), 5);
    }

    [Fact]
    public void BotsPayTheActiveCycleAndTheTimeAway()
    {
        Play.Start(rank: 6);
        Assert.Contains("textProg: Claim reward", Play.Do("tap GamesItem#0.OnButtonClicked", "wait 300", "show BotActive"));
        World.Do("tap BotActive.OnClaimClicked");
        // Worked number: $10 plus the $0.30 from one 300-second active cycle at this rank.
        Assert.Equal(10.3f, Play.Money, 4);
        Assert.Contains("textProg: 05:00", World.Do("show BotActive"));

        Play.Away(TimeSpan.FromSeconds(300.5));
        // Being away 300.5 s counts as 05:00 of a 10:00 cap and pays $3.00.
        Assert.Contains("While you were away (05:00/10:00) your bot earned $3.00.", World.Do("show OfflineIncomeDialog"));
        Play.Do("tap OfflineIncomeDialog.OnClaimPressed", "wait 1");
        Assert.Equal(13.3f, Play.Money, 4);
        // Claimed once a session: the clicker's offline bot has nothing more to claim.
        Assert.DoesNotContain("Claim", Play.Do("tap GamesItem#0.OnButtonClicked", "wait 1", "show BotInactive"));
    }

    [Fact]
    public void OfflineIncomeCountsTimeAwayUpToTheUpgradesMinutes()
    {
        Play.Start(rank: 6);
        Play.Away(TimeSpan.FromHours(2));
        string shown = World.Do("show OfflineIncomeDialog");
        // Two hours away are capped at 10:00, which pays $6.00. The video button offers twice
        // that.
        Assert.Contains("(10:00/10:00) your bot earned $6.00", shown);
        Assert.Contains("textVideoBtn: Claim $12.00", shown);
        Play.Do("tap OfflineIncomeDialog.OnClaimVideoPressed", "wait 1");
        // The video claim adds the doubled $12 to the starting $10.
        Assert.Equal(22f, Play.Money, 4);
        Assert.Equal("", World.Do("show DialogManager"));
    }

    /// <summary>What one spin of the wheel gave, as seen in the player's data.</summary>
    private static LuckyWheel.Type Spin()
    {
        PlayerData data = PlayerData.Instance;
        float money = Play.Money;
        // Snapshots every quantity a wheel reward can change, so the spin is classified by what
        // moved afterwards.
        int cases = data.Inventory.Cases.Values.Sum(), skins = data.Inventory.Weapons.Count, xp = data.Boosts.GetXPCount();
        // The serialized boosts stand in for all game boosts at once. A difference after the spin
        // means one was added.
        string boosts = data.Boosts.Save().ToString();
        Play.Do("tap AdsScreen.OnSpinPressed", "wait 7");
        // The checks run in this order, so a spin that changed several things is reported as the
        // first that matched. It returns None when nothing changed.
        if (Play.Money != money) return LuckyWheel.Type.Money;
        if (data.Inventory.Cases.Values.Sum() == cases + 1) return LuckyWheel.Type.Case;
        // An XP boost is recognized only by a rise of exactly 5 in the XP count.
        if (data.Boosts.GetXPCount() == xp + 5) return LuckyWheel.Type.XPBoost;
        if (data.Boosts.Save().ToString() != boosts) return LuckyWheel.Type.GameBoost;
        return data.Inventory.Weapons.Count == skins + 1 ? LuckyWheel.Type.Skin : LuckyWheel.Type.None;
    }

    [Fact]
    public void TheWheelSpinsFreeThenForAVideoAndGivesEveryKindOfReward()
    {
        Play.Start();
        Play.Menu(Scr.Ads);
        Assert.Contains("textSpin: Free spin", World.Do("show AdsScreen"));
        // The round blocks the menu and the top bar until the reward is given.
        World.Do("tap AdsScreen.OnSpinPressed");
        Play.Menu(Scr.Games);
        Assert.Equal(BaseScreen.State.Active, World.Get<AdsScreen>().CurrState);
        // The daily button opens no dialog while the round is running.
        Assert.Equal("", Play.Do("tap GameSceneManager.OnDailyClicked", "wait 1", "show DialogManager"));
        World.Do("wait 7");
        // The first free round gives exactly one skin, with a price between 30 and 60.
        Item skin = PlayerData.Instance.Inventory.Weapons.Single();
        Assert.InRange(skin.price, 30f, 60f);

        PlayerData.Instance.FreeSpins.Add(1);
        // Switching away and back refreshes the spin label so it shows the added free spin.
        Play.Menu(Scr.Games);
        Play.Menu(Scr.Ads);
        Assert.Contains("textSpin: Free spin (1)", World.Do("show AdsScreen"));
        Assert.NotEqual(LuckyWheel.Type.None, Spin());
        Assert.Equal(0, PlayerData.Instance.FreeSpins.Value);
        Assert.Contains("textSpin: Spin", World.Do("show AdsScreen"));

        var seen = new System.Collections.Generic.HashSet<LuckyWheel.Type>();
        int videos = 0;
        // Spins for videos until all five reward kinds are seen, with at most 40 spins.
        for (; videos < 40 && seen.Count < 5; videos++)
            seen.Add(Spin());
        Assert.Equal(new[] { LuckyWheel.Type.Money, LuckyWheel.Type.Case, LuckyWheel.Type.GameBoost, LuckyWheel.Type.XPBoost,
            LuckyWheel.Type.Skin }, seen.OrderBy(t => t));
        Assert.Equal(videos, Play.Stat(StatsList.VideoAll));
        // The lucky video stat runs two ahead of the loop's video count, one for each of the two
        // earlier free spins.
        Assert.Equal(videos + 2, Play.Stat(StatsList.VideoLucky));
        Assert.Contains("textDescXP: Double XP", World.Do("show ActiveBoostsPanel"));
    }

    [Fact]
    public void TheWheelsOddsFollowItsTable()
    {
        LuckyWheel wheel = new LuckyWheel();
        // GenerateReward(true) always yields a skin, which matches the first free spin above.
        wheel.GenerateReward(true);
        Assert.Equal(LuckyWheel.Type.Skin, wheel.GetReward());
        // A fixed seed makes the 20000 draws repeatable.
        UnityEngine.Random.InitState(7);
        int[] counts = new int[6];
        for (int i = 0; i < 20000; i++)
        {
            wheel.GenerateReward(false);
            counts[(int)wheel.GetReward()]++;
        }
        int[] perMille = { 0, 229, 230, 230, 230, 81 };
        for (int t = 0; t < counts.Length; t++)
            Assert.InRange(counts[t] / 20f, perMille[t] - 10, perMille[t] + 10);
    }

    private static float DailyFill()
    {
        // The field is private to the generic base class. Reflection must use that type, because
        // GetField on a derived type does not return a base class's private fields.
        object icon = typeof(BaseSceneManager<GameSceneManager>).GetField("imgDailyIndicator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(World.Get<GameSceneManager>());
        return ((UnityEngine.UI.Image)icon).fillAmount;
    }

    [Fact]
    public void TheDailyRewardPaysOnceADay()
    {
        Play.Start();
        Assert.Equal(1f, DailyFill());
        Assert.Contains("textReward: $1.00", Play.Do("tap GameSceneManager.OnDailyClicked", "wait 1", "show DailyRewardDialog"));
        Play.Do("tap DailyRewardDialog.OnClaimPressed", "wait 1");
        // Day 1 pays $1.00 on top of the starting $10.
        Assert.Equal(11f, Play.Money);
        // Right after claiming, the indicator is empty. It is full again a day later.
        Assert.Equal(0f, DailyFill(), 2);

        // Before the day is over the button only tells the wait and closes.
        Assert.Contains("textButton: Next reward in 23:59", Play.Do("tap GameSceneManager.OnDailyClicked", "wait 1", "show DailyRewardDialog"));
        Play.Do("tap DailyRewardDialog.OnClaimPressed", "wait 1");
        Assert.Equal(11f, Play.Money);
        Assert.Equal("", World.Do("show DialogManager"));

        Play.Away(TimeSpan.FromHours(24));
        Assert.Equal(1f, DailyFill());
        Assert.Contains("textDay: Day 2", Play.Do("tap GameSceneManager.OnDailyClicked", "wait 1", "show DailyRewardDialog"));
        World.Do("tap DailyRewardDialog.OnClaimPressed");
        // Day 2 pays $2.00, which brings the total from 11 to 13.
        Assert.Equal(13f, Play.Money);
    }
}
