/*
 * Drives the game's profile, settings, cloud save and promo code screens by sending tap, wait,
 * show, key and quit commands to World.Do, then checks the shown texts and the persisted player
 * data. Each test starts the game, acts through the screens, and in most cases quits and restarts
 * to prove the state outlasts a restart. OpenSettings, SeedCodes and EnterCode wrap the command
 * sequences the tests repeat. Active and Db read the scene's hidden objects and the server's JSON
 * file directly. SeedCodes sets a process-wide environment variable, so Dispose clears it after
 * every test.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Profile, settings, cloud save and promo codes, through the host's taps.
/// </summary>
public class AccountTests : IDisposable
{
    public void Dispose()
    {
        // The variable is process-wide, so leaving it set would seed promo codes into whichever
        // test runs next.
        Environment.SetEnvironmentVariable("GAME_DB_SEED", null);
    }

    /// <summary>
    /// Opens the settings screen from the bottom menu on the given side tab.
    /// </summary>
    private static void OpenSettings(int tab)
    {
        // The waits after each tap let the screen's opening transition finish before the next
        // command.
        World.Do("tap MainMenuController.OnButtonPressed MainMenuButton#6");
        World.Do("wait 1");
        World.Do("tap SettingsScreen.OnSideMenuBtnClicked " + tab);
        World.Do("wait 1");
    }

    /// <summary>
    /// The promo codes of example/promo_seed.json, through GAME_DB_SEED (read while the data folder has no database
    /// file).
    /// </summary>
    private static void SeedCodes()
    {
        // Climbs four folders up from the test binaries' folder to reach the example folder.
        string seed = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "example", "promo_seed.json");
        Environment.SetEnvironmentVariable("GAME_DB_SEED", seed);
    }

    private static bool Active(Component c, string child)
    {
        // Passing true includes inactive objects, so a hidden child is still found and reported as
        // inactive; First throws if no child has that name.
        return c.GetComponentsInChildren<Transform>(true).First(t => t.name == child).gameObject.activeSelf;
    }

    private static string Db()
    {
        // The server's database is a JSON file in the data folder, so the tests can check what was
        // written to it.
        return File.ReadAllText(Path.Combine(World.DataFolder, "firebase_db.json"));
    }

    /// <summary>
    /// Types the code into the promo code's field (the scene's third InputField) and presses OK.
    /// </summary>
    private static void EnterCode(string code)
    {
        // The field's text is set through its setter as a tapped command; an argument of a quoted
        // empty string clears it.
        World.Do("tap InputField#2.set_text " + code);
        World.Do("tap PromoCodeUI.OnOkClicked");
        World.Do("wait 1");
    }

    [Fact]
    public void ProfileEditsTheAvatarRenamesFreeOnceThenBehindAVideo()
    {
        World.Start();
        Play.Do("tap GDPRDialog.OnOkPressed", "tap GDPRDialog.OnOkPressed", "wait 1");
        // The avatar object is kept from before the edits, so the asserts that follow check that
        // the taps change this same instance.
        AvatarData avatar = PlayerData.Instance.PlayerAvatar;
        Assert.Contains("textTitle: Create your profile", World.Do("show ProfileDialog"));
        World.Do("tap ProfileDialog.OnGenderClicked 1");
        World.Do("tap ProfileDialog.OnHairClicked 1");
        World.Do("tap ProfileDialog.OnGlassesClicked 1");
        World.Do("tap ProfileDialog.OnColorButtonClicked 2");
        World.Do("tap ProfileDialog.OnColorClicked 3");
        Assert.True(avatar.isFemale);
        Assert.Equal(new[] { 4, 3, 0, 3 }, new[] { avatar.idxHair, avatar.idxLips, avatar.idxGlasses, avatar.idxColorTorso });
        Assert.Contains("textHair: Hair F2", World.Do("show ProfileDialog"));

        World.Do("tap InputField#1.set_text john");
        World.Do("tap ProfileDialog.OnRenameClicked");
        Assert.Contains("textPlayerName: JOHN", World.Do("show GameSceneManager"));
        // The first rename is free: no ad show call has been recorded yet.
        Assert.DoesNotContain("show 128", Appodeal.Calls);
        Play.Do("tap ProfileDialog.OnClosePressed", "wait 0.3");

        // Later visits, here while the closing backdrop still fades: the name changes only once the rewarded video
        // has finished.
        World.Do("tap GameSceneManager.OnProfileClicked");
        World.Do("wait 1");
        Assert.Contains("textTitle: My profile", World.Do("show ProfileDialog"));
        World.Do("tap InputField#1.set_text bob");
        World.Do("tap ProfileDialog.OnRenameClicked");
        // The second rename asks for an ad, and the name stays as it was until the wait lets the
        // ad finish.
        Assert.Contains("show 128", Appodeal.Calls);
        Assert.Equal("JOHN", avatar.playerName);
        World.Do("wait 1");
        Assert.Contains("textPlayerName: BOB", World.Do("show GameSceneManager"));

        // An empty name is stored and shown as ANONYMOUS rather than left blank.
        World.Do("tap InputField#1.set_text \"\"");
        World.Do("tap ProfileDialog.OnRenameClicked");
        World.Do("wait 1");
        Assert.Contains("textPlayerName: ANONYMOUS", World.Do("show GameSceneManager"));

        World.Do("quit");
        // Quitting first makes the restart load the saved name and gender from storage.
        World.Restart();
        Assert.Contains("textPlayerName: ANONYMOUS", World.Do("show GameSceneManager"));
        Assert.True(PlayerData.Instance.PlayerAvatar.isFemale);
    }

    [Fact]
    public void SettingsToggleSoundPowerSaverNotificationsAdsConsentAndOpenRateAndLinks()
    {
        Play.Start();
        OpenSettings(0);
        PlayerData data = PlayerData.Instance;
        Assert.Contains("textAppodealBtn: Turn personalised ads off", World.Do("show SettingsScreen"));

        World.Do("tap SettingsScreen.OnSoundsPressed");
        World.Do("tap SettingsScreen.OnPowersaverPressed");
        World.Do("tap SettingsScreen.OnNotificationsPressed");
        Assert.False(data.Sound.Value);
        Assert.True(data.PowerSaver.Value);
        // Turning the power saver on also lowers the frame rate to 30.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(data.Notifications.Value);

        World.Do("tap SettingsScreen.OnAppodealClicked");
        World.Do("wait 1");
        // Turning personalised ads off stores false under the consent pref and switches the
        // button's label to the opposite action.
        Assert.False(ObscuredPrefs.GetBool("kegdprcon"));
        string shown = World.Do("show");
        Assert.Contains("textAppodealBtn: Turn personalised ads on", shown);
        Assert.Contains("InfoDialog/textTitle: Personalised ads", shown);
        World.Do("tap InfoDialog.OnOkPressed");
        World.Do("wait 1");

        World.Do("tap SettingsScreen.OnSideMenuBtnClicked 3");
        World.Do("tap SettingsScreen.OnFacebookLikePressed");
        World.Do("tap SettingsScreen.OnPrivacyPressed");
        // Pressing the two links sets these two pref flags to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("kisrted"));
        Assert.Equal(1, PlayerPrefs.GetInt("kiscmnint"));

        // Tab 1 opens the profile instead of a panel.
        World.Do("tap SettingsScreen.OnSideMenuBtnClicked 1");
        World.Do("wait 1");
        Assert.Contains("textTitle: My profile", World.Do("show ProfileDialog"));

        World.Do("quit");
        World.Restart();
        Assert.False(PlayerData.Instance.Sound.Value);
        Assert.True(PlayerData.Instance.PowerSaver.Value);
        Assert.False(PlayerData.Instance.Notifications.Value);
    }

    [Fact]
    public void CloudSaveLogsInSavesAndLoadsOnASecondDeviceOfTheSameAccount()
    {
        Play.Start();
        OpenSettings(2);
        Assert.Contains("textDesc: Log in to use the cloud save.", World.Do("show CloudSaveUI"));
        World.Do("tap CloudSaveUI.OnFacebookLoginPressed");
        World.Do("wait 1");
        Assert.Contains("textLogin: Log out", World.Do("show CloudSaveUI"));
        PlayerData.Instance.ChangeMoney(40, PlayerData.MoneyTypeEarn.Other);
        World.Do("tap CloudSaveUI.OnSavePressed");
        World.Do("wait 1");
        Assert.Contains("textDesc: Progress saved.", World.Do("show CloudSaveUI"));
        // The account file and the server file are kept so the second device can be given the same
        // login and the same database.
        string account = File.ReadAllText(Path.Combine(World.DataFolder, "facebook_account.txt"));
        string server = Path.Combine(World.DataFolder, "firebase_db.json");

        // A second phone, logged in to the same account, against the same server.
        Play.Start();
        File.WriteAllText(Path.Combine(World.DataFolder, "facebook_account.txt"), account);
        // File.Copy without overwrite throws if the fresh data folder already holds a database
        // file.
        File.Copy(server, Path.Combine(World.DataFolder, "firebase_db.json"));
        OpenSettings(2);
        World.Do("tap CloudSaveUI.OnFacebookLoginPressed");
        World.Do("wait 1");
        // Logging in alone does not load: the second device still has its own 10.
        Assert.Equal(10f, PlayerData.Instance.MoneyValue);
        World.Do("tap CloudSaveUI.OnLoadPressed");
        World.Do("wait 1");
        Assert.Contains("textDesc: Progress loaded.", World.Do("show CloudSaveUI"));
        // The loaded money is the first device's 10 plus 40 it earned before saving.
        Assert.Contains("tMoney: $50.00", World.Do("show MoneyController"));
    }

    [Fact]
    public void CloudSaveIsRefusedLoggedOutAndThenWaitsThreeHoursToSaveAndSixToLoad()
    {
        Play.Start();
        OpenSettings(2);
        // Logged out, the save button's object is hidden, yet the handler still runs and reports a
        // failure.
        Assert.False(Active(World.Get<CloudSaveUI>(), "goSave"));
        World.Do("tap CloudSaveUI.OnSavePressed");
        World.Do("wait 1");
        Assert.Contains("textDesc: Saving failed. Try again later.", World.Do("show CloudSaveUI"));
        // A refused save writes nothing to the server.
        Assert.False(File.Exists(Path.Combine(World.DataFolder, "firebase_db.json")));

        World.Do("tap CloudSaveUI.OnFacebookLoginPressed");
        World.Do("wait 1");
        World.Do("tap CloudSaveUI.OnSavePressed");
        World.Do("wait 1");
        World.Do("tap CloudSaveUI.OnSavePressed");
        // The second save right after the first is refused with the remaining wait, three hours
        // less the elapsed seconds, rounded down to 2h 59m.
        Assert.Contains("textDesc: Next save in 2h 59m", World.Do("show CloudSaveUI"));
        World.Do("tap CloudSaveUI.OnLoadPressed");
        // The first save also started the six-hour load wait, though nothing was loaded.
        Assert.Contains("textDesc: Next load in 5h 59m", World.Do("show CloudSaveUI"));

        // The waits outlast a restart; the account logs in again by itself.
        World.Do("quit");
        World.Restart();
        OpenSettings(2);
        // After the restart the account is logged in again without a tap, and the save wait still
        // holds.
        World.Do("tap CloudSaveUI.OnSavePressed");
        Assert.Contains("textDesc: Next save in 2h 59m", World.Do("show CloudSaveUI"));

        World.Do("tap CloudSaveUI.OnFacebookLoginPressed");
        // Pressing the login button while logged in logs out, which hides the load button again.
        Assert.Contains("textDesc: Log in to use the cloud save.", World.Do("show CloudSaveUI"));
        Assert.False(Active(World.Get<CloudSaveUI>(), "goLoad"));
    }

    [Fact]
    public void ACloudLoadSwitchesPremiumAndNoAdsOnButNeverOff()
    {
        Play.Start();
        File.WriteAllText(Path.Combine(World.DataFolder, "facebook_account.txt"), "acct1");
        // The server's user key is built from the account name written above, so the login finds
        // this record.
        File.WriteAllText(Path.Combine(World.DataFolder, "firebase_db.json"),
            @"{ ""users"": { ""uid_token_acct1"": { ""money"": 99, ""premium"": true, ""noads"": false } } }");
        // NoAds is on before the load, while the cloud record holds false for it.
        PlayerData.Instance.NoAds.Set(true);
        OpenSettings(2);
        World.Do("tap CloudSaveUI.OnFacebookLoginPressed");
        World.Do("wait 1");
        World.Do("tap CloudSaveUI.OnLoadPressed");
        World.Do("wait 1");
        Assert.Equal(99f, PlayerData.Instance.MoneyValue);
        Assert.True(PlayerData.Instance.PremiumMember.Value);
        // The cloud's false does not switch NoAds off; its true for premium switched premium on.
        Assert.True(PlayerData.Instance.NoAds.Value);

        // Loading sets no wait of its own.
        World.Do("tap CloudSaveUI.OnLoadPressed");
        World.Do("wait 1");
        Assert.Contains("textDesc: Progress loaded.", World.Do("show CloudSaveUI"));
    }

    [Fact]
    public void PromoCodesGiveMoneyAndAWeaponFromTheCloudDatabase()
    {
        Play.Start();
        SeedCodes();
        OpenSettings(4);
        EnterCode("CASH50");
        // The starting 10 plus the code's 50.
        Assert.Equal(60f, PlayerData.Instance.MoneyValue);
        string shown = World.Do("show");
        Assert.Contains("promoCode/textDesc: Code accepted: $50.00", shown);
        Assert.Contains("InfoDialog/textDesc: You received $50.00.", shown);
        World.Do("tap InfoDialog.OnOkPressed");

        EnterCode("lore");
        WeaponItem weapon = Assert.IsType<WeaponItem>(PlayerData.Instance.Inventory.Weapons.Single());
        Assert.Equal(76, weapon.id);
        // The weapon from the code comes with wear index 2.
        Assert.Equal(2, Util.GetWeaponWearIdx(weapon.floatVal));
        // Used codes are listed in lower case, whatever case was typed.
        Assert.Contains("textPast: Used codes: cash50, lore", World.Do("show PromoCodeUI"));
        // The server's record of the weapon code has its activation count raised to 1.
        Assert.Contains("\"act_count\":1,\"value\":76", Db());
    }

    [Fact]
    public void PromoCodesRefuseEmptyUnknownExpiredUsedAndOffline()
    {
        Play.Start();
        SeedCodes();
        OpenSettings(4);
        // A quoted empty string clears the field, so the code is empty.
        EnterCode("\"\"");
        Assert.Contains("textDesc: Enter a code.", World.Do("show PromoCodeUI"));
        EnterCode("nosuch");
        Assert.Contains("textDesc: This code does not exist.", World.Do("show PromoCodeUI"));
        EnterCode("oldcode");
        Assert.Contains("textDesc: This code has expired.", World.Do("show PromoCodeUI"));
        // None of the three refused codes paid anything: the money is still the starting 10.
        Assert.Equal(10f, PlayerData.Instance.MoneyValue);

        EnterCode("cash50");
        World.Do("tap InfoDialog.OnOkPressed");
        // The code is matched without regard to case, so this counts as the same used code.
        EnterCode("Cash50");
        Assert.Contains("textDesc: You have already used this code.", World.Do("show PromoCodeUI"));
        Assert.Equal(60f, PlayerData.Instance.MoneyValue);
        // The refused second use did not raise the code's count in the database.
        Assert.Contains("\"act_count\":1,\"value\":50", Db());

        World.Do("quit");
        // Offline, the code is refused before the server is asked.
        World.Restart(offline: true);
        OpenSettings(4);
        EnterCode("lore");
        Assert.Contains("textDesc: An internet connection is required.", World.Do("show PromoCodeUI"));
        Assert.Empty(PlayerData.Instance.Inventory.Weapons);
        // The weapon code's count stays at 0 because the offline entry never reached the database.
        Assert.Contains("\"act_count\":0,\"value\":76", Db());
    }
}
