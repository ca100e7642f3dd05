/*
 * Drives the game through World's text commands to check the first-start prompts, the bottom menu
 * and back key, saving on focus loss, rank-ups with their dialogs, and the stats screen. Play
 * wraps World. Start answers the consent and profile prompts and can lift the rank, Menu taps a
 * bottom-menu button, and Away rewrites the encrypted save file between a quit and a restart. Each
 * test begins on a new data folder through World.Start or Play.Start. It then reads results from
 * PlayerData.Instance or from the text that "show" commands return.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Scr = ScreenManager.ScreenType;

/// <summary>
/// Steps the tests share: a started game past its first prompts, a menu press, time away.
/// </summary>
public static class Play
{
    /// <summary>
    /// A first start with both prompts answered and closed, at that rank (then a second start, so that no
    /// rank-up dialog is left over), on the Games screen.
    /// </summary>
    public static void Start(int rank = 0)
    {
        World.Start();
        // The order matters: the consent dialog must be answered before the profile dialog opens,
        // as the first test checks.
        Do("tap GDPRDialog.OnOkPressed", "tap GDPRDialog.OnOkPressed", "wait 1", "tap ProfileDialog.OnClosePressed", "wait 1");
        if (rank > 0)
        {
            // XP_VALUES[rank - 1] is the threshold of that rank: rank 2 reads index 1, and the
            // focus test then sees Rank 2.
            PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[rank - 1]);
            World.Do("wait 1");
            Restart();
        }
    }

    /// <summary>Runs the commands in turn; the last one's output.</summary>
    public static string Do(params string[] commands)
    {
        // Starts empty, so a call with no commands returns an empty string; each World.Do already
        // fails the test on error output.
        string output = "";
        foreach (string command in commands)
            output = World.Do(command);
        return output;
    }

    /// <summary>
    /// Quits before the restart so the game's quit handling runs first; the start test relies on
    /// this to keep money.
    /// </summary>
    public static void Restart()
    {
        World.Do("quit");
        World.Restart();
    }

    /// <summary>A tap on the bottom menu's button of that screen.</summary>
    public static void Menu(Scr type)
    {
        // First throws if no MainMenuButton has that type, which fails the test.
        World.Get<MainMenuController>().OnButtonPressed(Host.All<MainMenuButton>().First(b => b.Type == type));
        World.Do("wait 1");
    }

    public static float Money { get { return PlayerData.Instance.MoneyValue; } }

    public static float Stat(StatsList stat) { return PlayerData.Instance.Stats.GetStat((int)stat).Value; }

    /// <summary>
    /// The player quits and comes back after that long: in the saved data file (read and written with the game's
    /// own cipher and salt) the session's end moves to that long before now, and the last daily claim with it.
    /// </summary>
    public static void Away(TimeSpan time)
    {
        World.Do("quit");
        // The salt is a private static of PlayerData, read by reflection so the file is decrypted
        // and re-encrypted as the game does.
        string salt = (string)typeof(PlayerData).GetField("SAVE_SALT", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        string path = Path.Combine(World.DataFolder, "data.gd");
        JSONNode data = JSON.Parse(StringDecryptor.DecryptString(File.ReadAllText(path), salt));
        // shift is how far the session end moves back. If the end was one minute ago and time is
        // two hours, shift is 1h59m, and subtracting it puts the end two hours before now.
        long shift = long.Parse(data["session"]["end"]) - (DateTime.UtcNow - time).Ticks;
        data["session"]["end"] = (long.Parse(data["session"]["end"]) - shift).ToString();
        // The last claim moves by the same shift, keeping its gap to the session end; it is left
        // alone when the save has none.
        if (data["daily"]["last"] != null)
            data["daily"]["last"] = (long.Parse(data["daily"]["last"]) - shift).ToString();
        File.WriteAllText(path, StringDecryptor.EncryptString(data.ToString(), salt));
        World.Restart();
    }
}

public class MenuTests
{
    [Fact]
    public void TheFirstStartAsksForTheAdsConsentThenTheProfileAndNeitherAgain()
    {
        World.Start();
        string shown = World.Do("show DialogManager");
        Assert.Contains("GDPRDialog/textContent: We use your data", shown);
        Assert.DoesNotContain("ProfileDialog", shown);
        // Back is ignored until the question is answered.
        Assert.Contains("GDPRDialog", Play.Do("key escape", "wait 1", "show DialogManager"));
        // Refusing personalised ads shows an info dialog before the profile prompt.
        Assert.Contains("You will see ads that are not personalised", Play.Do("tap GDPRDialog.OnNoPressed", "show DialogManager"));
        // Back closes that info, and the profile prompt opens next.
        Assert.Contains("textTitle: Create your profile", Play.Do("key escape", "wait 1", "show DialogManager"));
        // Back also closes the profile prompt, leaving no dialog.
        Assert.Equal("", Play.Do("key escape", "wait 1", "show DialogManager"));

        Play.Restart();
        Assert.Equal("", World.Do("show DialogManager"));
        // The default is true, so only a stored false passes: the No answer must have been saved.
        Assert.False(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(AdsManager.KEY_CONSENT, true));
    }

    [Fact]
    public void TheMenuChangesScreensAndBackClosesADialogThenTheScreenThenTheGame()
    {
        Play.Start();
        Play.Menu(Scr.Upgrades);
        Assert.Equal(BaseScreen.State.Active, World.Get<UpgradesScreen>().CurrState);
        // Back closes the rank dialog but leaves Upgrades active: a dialog closes before the
        // screen does.
        Assert.Equal("", Play.Do("tap GameSceneManager.OnRankClicked", "wait 1", "key escape", "wait 1", "show DialogManager"));
        Assert.Equal(BaseScreen.State.Active, World.Get<UpgradesScreen>().CurrState);

        Play.Menu(Scr.Games);
        // Back from an opened game returns to the Games screen rather than quitting.
        Play.Do("tap GamesItem#0.OnButtonClicked", "wait 1", "key escape", "wait 1");
        Assert.Equal(BaseScreen.State.Active, World.Get<GamesScreen>().CurrState);
        Assert.False(Host.Quit);
        // With no dialog open and the Games screen up, back quits.
        World.Do("key escape");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void LosingFocusSavesWhatTheNextStartRestores()
    {
        Play.Start(rank: 2);
        PlayerData data = PlayerData.Instance;
        data.ChangeMoney(5f);
        data.ChangeCoins(30);
        data.Xp.Add(100);
        data.Inventory.ChangeCaseCount(DatabaseManager.Instance.GetRandomCase(0, 5).id, 2, false);
        data.Inventory.AddWeapon(WeaponGenerator.Generate(DatabaseManager.Instance.GetWeapon(70), true, false, 0.2f));
        // Saved forms are kept as strings so the restored objects can be compared after the
        // restart.
        string weapons = data.Inventory.Save()["items"].ToString();
        data.Quests.CheckProgress(data.Quests.GetQuest(0).Type, 0.5f);
        data.Boosts.ChangeFlappy(3);
        data.Pins.AddItemToPin(1, 7);
        data.DailyReward.Claim();
        data.PlayerAvatar.playerName = "ACE";
        data.Stats.ChangeValue((int)StatsList.FlappyGameCount, 4);
        string quests = data.Quests.Save().ToString(), avatar = data.PlayerAvatar.Save().ToString();

        // Only the focus loss saves here; unlike Play.Restart, there is no quit before the
        // restart.
        World.Do("focus off");
        World.Restart();
        data = PlayerData.Instance;
        // 10 at start, plus 5, plus the 1 the daily claim pays (as the stats test shows) gives 16.
        Assert.Equal(16f, data.MoneyValue);
        Assert.Equal(30, data.CoinsValue);
        // XP_VALUES[1] plus the 100 added: the rank-2 threshold is 3000.
        Assert.Equal(3100, data.Xp.Value);
        Assert.Equal(2, data.Rank.Value);
        Assert.Equal(2, data.Inventory.Cases.Values.Sum());
        Assert.Equal(weapons, data.Inventory.Save()["items"].ToString());
        Assert.Equal(quests, data.Quests.Save().ToString());
        Assert.True(data.Boosts.IsAvailableFlappy());
        Assert.True(data.Pins.HasPinItem(1, 7));
        Assert.Equal(1, data.DailyReward.Day);
        Assert.True(data.DailyReward.FloatToClaim() < 1f);
        Assert.Equal(avatar, data.PlayerAvatar.Save().ToString());
        Assert.Equal(4f, data.Stats.GetStat((int)StatsList.FlappyGameCount).Value);
        Assert.Contains("textPlayerName: ACE", World.Do("show GameSceneManager"));
    }

    [Fact]
    public void XpRaisesTheRankWithItsDialogAndPromptsAndTheRankDialogBrowses()
    {
        Play.Start();
        // 3000 XP from zero reaches rank 2, Silver III, whose dialog lists what that rank opens.
        PlayerData.Instance.Xp.Add(3000);
        World.Do("wait 1");
        string shown = World.Do("show RankDialog");
        Assert.Contains("textTitle: New rank! | Silver III", shown);
        Assert.Contains("textDesc: Second quest slot", shown);
        Assert.Contains("textDesc: Roulette", shown);
        Assert.Contains("textTitle: Enjoying the game?", Play.Do("tap RankDialog.OnOkPressed", "wait 1", "show RateDialog"));
        Play.Do("tap RateDialog.OnBtnLeftPressed", "wait 1");

        Play.Do("tap GameSceneManager.OnRankClicked", "wait 1");
        shown = World.Do("show RankDialog");
        Assert.Contains("textTitle: Silver III", shown);
        Assert.Contains("textDesc: Active bot", shown);
        Play.Do("tap RankDialog.OnArrowPressed -1", "tap RankDialog.OnArrowPressed -1");
        // EndsWith is used so that "Silver III" lines don't match "Silver I".
        Assert.Contains(World.Do("show RankDialog").Split('\n'), line => line.EndsWith("textTitle: Silver I"));
        Play.Do("tap RankDialog.OnOkPressed", "wait 1");

        // Rated at the next prompt: none at rank 6; the community prompt comes at rank 12.
        PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[3]);
        Play.Do("wait 1", "tap RankDialog.OnOkPressed", "wait 1", "tap RateDialog.OnBtnRightPressed", "wait 1");
        // The right button stores 1 under KEY_RATE.
        Assert.Equal(1, PlayerPrefs.GetInt(DialogManager.KEY_RATE));
        PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[5]);
        Assert.Equal("", Play.Do("wait 1", "tap RankDialog.OnOkPressed", "wait 1", "show DialogManager"));
        PlayerData.Instance.Xp.Set((int)RankController.XP_VALUES[11]);
        Assert.Contains("textTitle: Join the community", Play.Do("wait 1", "tap RankDialog.OnOkPressed", "wait 1", "show RateDialog"));
    }

    [Fact]
    public void TheStatsScreenShowsWhatWasEarned()
    {
        Play.Start();
        // The daily claim is the only money earned here.
        Play.Do("tap GameSceneManager.OnDailyClicked", "wait 1", "tap DailyRewardDialog.OnClaimPressed", "wait 1");
        Play.Menu(Scr.Stats);
        string[] rows = World.Do("show StatsScreen").Split('\n');
        int total = System.Array.FindIndex(rows, r => r.EndsWith("textDesc: Total money earned"));
        // Each value row follows its label row, so the row after the label is read.
        Assert.EndsWith("textValue: $1.00", rows[total + 1]);
        int most = System.Array.FindIndex(rows, r => r.EndsWith("textDesc: Most money ever held"));
        // Start money 10 plus the claimed 1 gives 11 as the most ever held.
        Assert.EndsWith("textValue: $11.00", rows[most + 1]);
    }
}
