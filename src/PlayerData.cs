/*
 * Holds the player's profile as a singleton and persists it in three places: wrapper objects for
 * scalar values, each built with a key and saved through its own Save; an encrypted data file with
 * the JSON sections of the sub-objects; and an encrypted stats file. Load must run first, since it
 * builds every wrapper and sub-object that the getters, Save and the money and coin methods use.
 * LoadSaveFile inside Load fills savedJSON and savedJSONStats for the constructors. Save writes
 * everything back and runs on quit and on focus loss once isLoaded is true. SaveToCloud and
 * SetLoadedDataFromCloud move the same state as one JSON document through FirebaseController.
 */
using UnityEngine;
using SimpleJSON;
using System.IO;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData : Singleton<PlayerData> {

    private const string KEY_MONEY = "pdmoney"; //money
    private const string KEY_XP = "pdxp"; //current XP
    private const string KEY_COINS = "pdcoinnss"; //coins
    private const string KEY_LANG = "pdlang"; //language
    private const string KEY_SOUNDS = "pdsounds"; //sound enabled
    private const string KEY_MUSIC = "pdmusic"; //music enabled
    private const string KEY_RANK = "pdrank";
    public const string KEY_CONSENT_ASKED = "keggrdpask";
    public const string KEY_FIRSTTIME_PROFILE = "prfedi";
    public const string KEY_POWERSAVER = "pdpwrsv"; //low frame rate
    public const string KEY_PREMIUMMEMBER = "pdpremmbr";
    public const string KEY_NOADS = "pdnoaddds"; //no ads
    public const string KEY_NOTIFICATIONS = "pdnotik";
    public const string KEY_FREESPINS = "pdFrespoisns"; //FreeSpins

    /// <summary>
    /// These preference keys hold the paths of the data and stats files rather than values.
    /// LoadSaveFile sets them to files under Application.persistentDataPath when empty, and Save
    /// resets them there when a write is refused.
    /// </summary>
    private const string KEY_DATAPATH_STATS = "pi_stspath"; //stats path
    private const string KEY_DATAPATH = "pi_dtpath"; //data path

    /// <summary>
    /// Every encryption in Save and every decryption in LoadSaveFile uses this same salt for both
    /// files.
    /// </summary>
    private const string SAVE_SALT = "YOUR_SAVE_SALT";

    private IntegerSave xp;
    private IntegerSave rank;
    private IntegerSave coins;
    private BoolSave sound;
    private BoolSave music;
    private BoolSave notifications;
    private BoolSave powerSaver;
    private BoolSave premiumMember;
    private BoolSave noads;
    private FloatSave money;
    private StringSave language;
    private IntegerSave freeSpins;

    private PlayerInventory inventory;
    private PlayerPins pins;
    private PlayerUpgrades upgrades;
    private PlayerQuests quests;
    private PlayerBoosts boosts;
    private PlayerSession sessionInfo;
    private PlayerStats stats;
    private PlayerDailyReward dailyReward;
    private AvatarData playerAvatar;

    /// <summary>
    /// Parsed file contents from LoadSaveFile. Each stays null when its file does not exist, and
    /// Load then passes null to every constructor that reads it.
    /// </summary>
    private JSONNode savedJSON;
    private JSONNode savedJSONStats;

    /// <summary>
    /// Load fills this with five values from Random.Range(0, 15), which for ints gives 0 to 14;
    /// nothing here saves it.
    /// </summary>
    public int[] rouletteHistory;

    /// <summary>
    /// False from OnAwake until Load finishes, and again while SetLoadedDataFromCloud replaces the
    /// state; the quit and focus handlers skip saving while it is false.
    /// </summary>
    private bool isLoaded = false;

    /// <summary>
    /// Written into the stats file and the cloud data, and passed to PlayerStats when no stats file
    /// exists.
    /// </summary>
    private const int STATS_VERSION = 5;

    #region GETTERS / SETTERS
    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }
    public IntegerSave Xp
    {
        get
        {
            return xp;
        }
    }
    public IntegerSave Rank
    {
        get
        {
            return rank;
        }
    }
    public StringSave Language
    {
        get
        {
            return language;
        }
    }
    public BoolSave Sound
    {
        get
        {
            return sound;
        }
    }
    public BoolSave Music
    {
        get
        {
            return music;
        }
    }
    public BoolSave Notifications
    {
        get
        {
            return notifications;
        }
    }
    public BoolSave PowerSaver
    {
        get
        {
            return powerSaver;
        }
    }
    public BoolSave PremiumMember
    {
        get
        {
            return premiumMember;
        }
    }
    public BoolSave NoAds
    {
        get
        {
            return noads;
        }
    }
    /// <summary>
    /// Unlike most getters, this one and CoinsValue return the current number rather than the
    /// wrapper, so callers cannot change the balance through them.
    /// </summary>
    public float MoneyValue
    {
        get
        {
            return money.Value;
        }
    }
    public int CoinsValue
    {
        get
        {
            return coins.Value;
        }
    }
    public IntegerSave FreeSpins
    {
        get
        {
            return freeSpins;
        }
    }
    public PlayerPins Pins
    {
        get
        {
            return pins;
        }
    }
    public PlayerInventory Inventory
    {
        get
        {
            return inventory;
        }
    }
    public PlayerUpgrades Upgrades
    {
        get
        {
            return upgrades;
        }
    }
    public PlayerQuests Quests
    {
        get
        {
            return quests;
        }
    }
    public PlayerBoosts Boosts
    {
        get
        {
            return boosts;
        }
    }
    public PlayerSession SessionInfo
    {
        get
        {
            return sessionInfo;
        }
    }
    public PlayerStats Stats
    {
        get
        {
            return stats;
        }
    }
    public PlayerDailyReward DailyReward
    {
        get
        {
            return dailyReward;
        }
    }
    public AvatarData PlayerAvatar
    {
        get
        {
            return playerAvatar;
        }
    }
    public bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
    }
    #endregion

    protected override void OnAwake()
    {
        base.OnAwake();
        isLoaded = false;
    }
    /// <summary>
    /// Order matters: LoadSaveFile runs first so savedJSON and savedJSONStats are set before the
    /// sub-object constructors read them, and isLoaded becomes true only after every field is
    /// built.
    /// </summary>
    public void Load()
    {
        LoadSaveFile();
        rouletteHistory = new int[5];
        for(int i = 0; i < rouletteHistory.Length; i++)
        {
            rouletteHistory[i] = UnityEngine.Random.Range(0, 15);
        }
        // A new profile starts with 10 money; a stored negative balance is reset to 0.
        money = new FloatSave(KEY_MONEY, 10, EVENT.MONEY);
        if(money.Value < 0)
        {
            money.Set(0);
        }
        coins = new IntegerSave(KEY_COINS, 0, EVENT.COINS);
        xp = new IntegerSave(KEY_XP, 0, EVENT.XP);
        rank = new IntegerSave(KEY_RANK, 0, EVENT.RANK);
        sound = new BoolSave(KEY_SOUNDS, true);
        music = new BoolSave(KEY_MUSIC, true);
        powerSaver = new BoolSave(KEY_POWERSAVER, false);
        premiumMember = new BoolSave(KEY_PREMIUMMEMBER, false);
        noads = new BoolSave(KEY_NOADS, false);
        language = new StringSave(KEY_LANG, Util.GetSystemLanguage());
        notifications = new BoolSave(KEY_NOTIFICATIONS, true);
        freeSpins = new IntegerSave(KEY_FREESPINS, 0); //FreeSpins

        // Upgrades take no section from the data file; they are written by their own Save call and
        // carried to the cloud as a separate array.
        upgrades = new PlayerUpgrades();


        inventory = new PlayerInventory((savedJSON == null) ? null : savedJSON["inventory"]);
        quests = new PlayerQuests((savedJSON == null) ? null : savedJSON["quests"]);
        boosts = new PlayerBoosts((savedJSON == null) ? null : savedJSON["boosts"]);
        sessionInfo = new PlayerSession((savedJSON == null) ? null : savedJSON["session"]);
        // Without a stats file, PlayerStats gets null data and the current STATS_VERSION.
        stats = new PlayerStats((savedJSONStats == null) ? null : savedJSONStats["stats"],
            (savedJSONStats == null) ? STATS_VERSION : savedJSONStats["version"].AsInt);
        pins = new PlayerPins((savedJSON == null) ? null : savedJSON["pins"]);
        dailyReward = new PlayerDailyReward((savedJSON == null) ? null : savedJSON["daily"]);
        playerAvatar = new AvatarData((savedJSON == null) ? null : savedJSON["avatar"]);

        Application.targetFrameRate = (powerSaver.Value) ? 30 : 60;
        isLoaded = true;
    }
    /// <summary>
    /// Needs Load to have run. Posts analytics and saves each wrapper. It then serializes the
    /// sub-objects into the data file and the stats into the stats file, encrypting each with
    /// SAVE_SALT.
    /// </summary>
    public void Save()
    {
        Analytics.PostData();
        xp.Save();
        rank.Save();
        money.Save();
        sound.Save();
        notifications.Save();
        freeSpins.Save();

        powerSaver.Save();
        premiumMember.Save();
        noads.Save();
        music.Save();
        coins.Save();
        language.Save();
        JSONObject json = new JSONObject();
        // The data file is stamped version 1; this is separate from STATS_VERSION, which only the
        // stats file carries.
        json.Add("version", 1);
        json.Add("inventory", inventory.Save());
        json.Add("quests", quests.Save());
        json.Add("boosts", boosts.Save());
        json.Add("session", sessionInfo.Save());
        json.Add("pins", pins.Save());
        json.Add("daily", dailyReward.Save());
        json.Add("avatar", playerAvatar.Save());
        upgrades.Save();

        Debug.Log(json.ToString());

        JSONObject stats_json = new JSONObject();
        stats_json.Add("version", STATS_VERSION);
        stats_json.Add("stats", stats.Save());

        // If the stored path is refused with UnauthorizedAccessException, the path is reset to the
        // default file under persistentDataPath and the write is tried once more. A second
        // failure, or any other exception, leaves Save and skips the stats write below.
        try
        {
            File.WriteAllText(ObscuredPrefs.GetString(KEY_DATAPATH), StringDecryptor.EncryptString(json.ToString(), SAVE_SALT));
        }
        catch (UnauthorizedAccessException)
        {
            ObscuredPrefs.SetString(KEY_DATAPATH, Application.persistentDataPath + "/data.gd");
            File.WriteAllText(ObscuredPrefs.GetString(KEY_DATAPATH), StringDecryptor.EncryptString(json.ToString(), SAVE_SALT));
        }

        try
        {
            File.WriteAllText(ObscuredPrefs.GetString(KEY_DATAPATH_STATS), StringDecryptor.EncryptString(stats_json.ToString(), SAVE_SALT));
        }
        catch (UnauthorizedAccessException)
        {
            ObscuredPrefs.SetString(KEY_DATAPATH_STATS, Application.persistentDataPath + "/stats.gd");
            File.WriteAllText(ObscuredPrefs.GetString(KEY_DATAPATH_STATS), StringDecryptor.EncryptString(stats_json.ToString(), SAVE_SALT));
        }
    }
    /// <summary>
    /// Builds one JSON document with the scalar values, upgrades, every saved section and the stats
    /// with their version, and hands it to FirebaseController; callback, if not null, receives its
    /// success flag. Sound, music, language, notifications, power saver, free spins and the session
    /// section are not included.
    /// </summary>
    public void SaveToCloud(Action<bool> callback)
    {
        JSONObject json = new JSONObject();
        json.Add("xp", xp.Value);
        json.Add("rank", rank.Value);
        json.Add("money", money.Value);
        json.Add("coins", coins.Value);
        json.Add("premium", premiumMember.Value);
        json.Add("noads", noads.Value);
        json.Add("upgrades", upgrades.SaveToJSON());
        json.Add("version", 1);
        json.Add("inventory", inventory.Save());
        json.Add("quests", quests.Save());
        json.Add("boosts", boosts.Save());
        json.Add("pins", pins.Save());
        json.Add("daily", dailyReward.Save());
        json.Add("avatar", playerAvatar.Save());

        // Used promo codes are added only when some are stored, so the key is absent otherwise.
        string usedCodes = ObscuredPrefs.GetString(PromoCodeUI.KEY_PROMO, string.Empty);
        if(usedCodes != string.Empty)
        {
            json.Add("promo", usedCodes);
        }
        
        json.Add("stats", stats.Save());
        json.Add("stats_ver", STATS_VERSION);

        Singleton<FirebaseController>.Instance.SaveData(json.ToString(), (bool result) =>
        {
            if (callback != null)
            {
                callback(result);
            }
        }); 
    }
    /// <summary>
    /// On success the callback gets the parsed document, on failure null; with a null callback the
    /// result is dropped.
    /// </summary>
    public void LoadFromCloud(Action<JSONNode> callback)
    {
        Singleton<FirebaseController>.Instance.LoadData((bool success, string data) =>
        {
            if (success)
            {
                if (callback != null)
                {
                    callback(JSONNode.Parse(data));
                }
            }
            else if (callback != null)
            {
                callback(null);
            }
        });
    }
    /// <summary>
    /// Needs Load to have run, since it sets existing wrappers, and data must not be null. Each key
    /// present overwrites local state, and each missing key keeps it. Sub-objects are replaced with
    /// new instances, so references taken earlier from the getters keep pointing at the old ones.
    /// Premium and no-ads are copied only while locally false, so cloud data can grant them but
    /// never remove them. Listeners learn of the change through PROFILE_CHANGE.
    /// </summary>
    public void SetLoadedDataFromCloud(JSONNode data)
    {
        isLoaded = false;
        if (data["money"] != null)
        {
            money.Set(data["money"].AsFloat);
        }
        // This clamp runs even when data had no money key.
        if(money.Value < 0)
        {
            money.Set(0);
        }
        if (data["coins"] != null)
        {
            coins.Set(data["coins"].AsInt);
        }
        if (data["premium"] != null && !premiumMember.Value)
        {
            premiumMember.Set(data["premium"].AsBool);
        }
        if (data["noads"] != null && !noads.Value)
        {
            noads.Set(data["noads"].AsBool);
        }
        if (data["xp"] != null)
        {
            xp.Set(data["xp"].AsInt);
        }
        if (data["rank"] != null)
        {
            rank.Set(data["rank"].AsInt);
        }
        if (data["upgrades"] != null)
        {
            upgrades.LoadFromJSON(data["upgrades"].AsArray);
        }
        if (data["inventory"] != null)
        {
            inventory = new PlayerInventory(data["inventory"]);
        }
        if (data["quests"] != null)
        {
            quests = new PlayerQuests(data["quests"]);
        }
        if (data["boosts"] != null)
        {
            boosts = new PlayerBoosts(data["boosts"]);
        }
        if (data["pins"] != null)
        {
            pins = new PlayerPins(data["pins"]);
        }
        if (data["daily"] != null)
        {
            dailyReward = new PlayerDailyReward(data["daily"]);
        }
        if (data["avatar"] != null)
        {
            playerAvatar = new AvatarData(data["avatar"]);
        }
        if (data["promo"] != null)
        {
            ObscuredPrefs.SetString(PromoCodeUI.KEY_PROMO, data["promo"]);
        }
        // Stats are replaced only when both the stats and their version are present, since the
        // PlayerStats constructor takes both.
        if(data["stats"] != null && data["stats_ver"] != null)
        {
            stats = new PlayerStats(data["stats"], data["stats_ver"].AsInt);
        }

        
        isLoaded = true;
        EventManager.Broadcast(EVENT.PROFILE_CHANGE);
    }

    /// <summary>
    /// Unity calls these on quit and on focus changes. Before Load finishes, the fields Save uses
    /// are still null, so nothing is saved until isLoaded is true.
    /// </summary>
    void OnApplicationQuit()
    {
        if (!isLoaded)
        {
            return;
        }
        sessionInfo.OnApplicationQuit();
        Save();
    }
    /// <summary>
    /// Losing focus pauses the session and then saves; regaining focus only resumes the session,
    /// without saving.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!isLoaded)
        {
            return;
        }
        if (!hasFocus)
        {
            sessionInfo.OnApplicationPause();
            Save();
        }
        else
        {
            sessionInfo.OnApplicationResume();
        }
    }
    /// <summary>
    /// Adds value to money and, when value is positive, updates stats. The highest-balance record
    /// is compared with the balance after adding, total earnings grow by value, and one per-source
    /// total grows according to type. Example: balance 50, value 20 and record 60 give balance 70,
    /// record 70 and total earned +20. Other has no per-source stat, and negative values change
    /// only the balance.
    /// </summary>
    public void ChangeMoney(float value, MoneyTypeEarn type = MoneyTypeEarn.Other)
    {
        money.Add(value);
        if (value > 0)
        {
            if (stats.GetStat((int)StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_MONEY).Value < MoneyValue)
            {
                stats.SetValue((int)StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_MONEY, MoneyValue);
            }
            stats.ChangeValue((int)StatsList.GERERAL_EARNED_TOTAL_MONEY, value);
            if (type == MoneyTypeEarn.Clicker)
            {
                stats.ChangeValue((int)StatsList.CLICKS_EARNED_TOTAL_MONEY, value);
            }
            else if (type == MoneyTypeEarn.Defuse)
            {
                stats.ChangeValue((int)StatsList.DEFUSE_EARNED_TOTAL_MONEY, value);
            }
            else if (type == MoneyTypeEarn.BotActive)
            {
                stats.ChangeValue((int)StatsList.BOT_ACTIVE_TOTAL_EARNED_MONEY, value);
            }
            else if (type == MoneyTypeEarn.BotInactive)
            {
                stats.ChangeValue((int)StatsList.BOT_INACTIVE_TOTAL_EARNED_MONEY, value);
            }
            else if (type == MoneyTypeEarn.Flappy)
            {
                stats.ChangeValue((int)StatsList.FLAPPY_EARNED_TOTAL_MONEY, value);
            }
        }
    }
    /// <summary>
    /// The balance is clamped at zero on both paths. With broadcast false, the no-broadcast
    /// variants are used, so the change can be announced later through UpdateCoinsBalanceText.
    /// Stats change only for positive values, as in ChangeMoney.
    /// </summary>
    public void ChangeCoins(int value, bool broadcast = true)
    {
        if (broadcast)
        {
            coins.Add(value);
            if (coins.Value < 0)
            {
                coins.Set(0);
            }
        }
        else
        {
            coins.AddWithoutBroadcast(value);
            if (coins.Value < 0)
            {
                coins.SetWithoutBroadcast(0);
            }
        }
        if (value > 0)
        {
            if (stats.GetStat((int)StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_COINS).Value < CoinsValue)
            {
                stats.SetValue((int)StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_COINS, CoinsValue);
            }
            stats.ChangeValue((int)StatsList.GENERAL_TOTAL_EARNED_COINS, value);
        }
    }
    public void UpdateCoinsBalanceText()
    {
        coins.BroadCast();
    }

    /// <summary>
    /// Files that do not exist leave savedJSON or savedJSONStats untouched, so Load on a first run
    /// sees null; decrypted contents are passed to Util.LogDev.
    /// </summary>
    private void LoadSaveFile()
    {
        if (ObscuredPrefs.GetString(KEY_DATAPATH, string.Empty) == string.Empty)
        {
            ObscuredPrefs.SetString(KEY_DATAPATH, Application.persistentDataPath + "/data.gd");
        }
        if (ObscuredPrefs.GetString(KEY_DATAPATH_STATS, string.Empty) == string.Empty)
        {
            ObscuredPrefs.SetString(KEY_DATAPATH_STATS, Application.persistentDataPath + "/stats.gd");
        }

        if (File.Exists(ObscuredPrefs.GetString(KEY_DATAPATH)))
        {
            string data = StringDecryptor.DecryptString(File.ReadAllText(ObscuredPrefs.GetString(KEY_DATAPATH)), SAVE_SALT);
            savedJSON = JSON.Parse(data);
            Util.LogDev(data);
        }

        if (File.Exists(ObscuredPrefs.GetString(KEY_DATAPATH_STATS)))
        {
            string data = StringDecryptor.DecryptString(File.ReadAllText(ObscuredPrefs.GetString(KEY_DATAPATH_STATS)), SAVE_SALT);
            savedJSONStats = JSON.Parse(data);
            Util.LogDev(data);
        }
    }

    /// <summary>
    /// Chooses which per-source earnings total ChangeMoney updates; Other updates only the general
    /// total.
    /// </summary>
    public enum MoneyTypeEarn
    {
        Other,
        Clicker,
        BotActive,
        BotInactive,
        Flappy,
        Defuse
    }
}
public static class PlayerDataHelper
{
    /// <summary>
    /// Adds amount XP per count, doubled for as many counts as XP boost charges remain, one charge per
    /// count.
    /// </summary>
    public static void ChangeXP(int amount, int count = 1)
    {
        if (PlayerData.Instance.Boosts.IsAvailableXP())
        {
            // Example: with amount 10, count 5 and 3 charges, XP grows by 10*3*2 + 2*10 = 80 and
            // the charges drop to 0. With count 2 instead, XP grows by 40 and one charge stays.
            int available = PlayerData.Instance.Boosts.GetXPCount();
            if (available >= count)
            {
                PlayerData.Instance.Boosts.ChangeXP(-count);
                PlayerData.Instance.Xp.Add(amount * count * 2);
                // The floating text shows the undoubled amount followed by x2.
                ClicksTextController.Instance.ShowTextPointerPos((amount * count) + "XP x2", ClicksTextController.COLOR_XP);
            }
            else
            {
                PlayerData.Instance.Xp.Add(amount * available * 2 + (count - available) * amount);
                PlayerData.Instance.Boosts.ChangeXP(-available);
                ClicksTextController.Instance.ShowTextPointerPos((amount * available) + "XP x2", ClicksTextController.COLOR_XP);
                ClicksTextController.Instance.ShowTextPointerPos((count-available) * amount + "XP", ClicksTextController.COLOR_XP, false, 0.8f);
            }
        }
        else
        {
            PlayerData.Instance.Xp.Add(amount * count);
            ClicksTextController.Instance.ShowTextPointerPos(amount * count + "XP", ClicksTextController.COLOR_XP);
        }
    }
}
