using System.Collections.Generic;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Every upgrade of the game, each a small table: values[level] for levels 0 to maxLevel and
/// prices[level] to buy the next level. Categories: 0 clicker, 1 flappy and defuse, 2 bots,
/// 3 lucky wheel, 4 cases and XP. Levels are kept in ObscuredPrefs under each key by UpgradeItem.
/// </summary>
public class PlayerUpgrades
{
    private List<UpgradeItem> upgrades;

    /// <summary>
    /// The bots, flappy, defuse and trade-up upgrades open at the rank of their feature or game,
    /// read from GamesConfig so the two stay equal.
    /// </summary>
    public PlayerUpgrades()
    {
        int flappyRank = GamesConfig.GetUnlockLevelNum(GamesItem.Type.Flappy);
        int defuseRank = GamesConfig.GetUnlockLevelNum(GamesItem.Type.Defuse);
        int botActiveRank = GamesConfig.GetFeature(GameFeature.Type.BotActive).unlockLevel;
        int botInactiveRank = GamesConfig.GetFeature(GameFeature.Type.BotInactive).unlockLevel;
        int tradeUpRank = GamesConfig.GetFeature(GameFeature.Type.TradeUp).unlockLevel;

        upgrades = new List<UpgradeItem>
        {
            // Clicker: money per tap, critical chance (0..1), taps per +0.1 combo, combo cap,
            // case progress per tap (fraction), highest case price won.
            new UpgradeItem(0, "pu_perclick", 0, 0, "Upgrade.PerClick",
                new float[] { 0.001f, 0.002f, 0.003f, 0.005f, 0.0075f, 0.01f, 0.015f, 0.02f },
                new float[] { 1, 3, 7, 15, 30, 60, 120 }),
            new UpgradeItem(0, "pu_critical", 1, 1, "Upgrade.Critical",
                new float[] { 0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f },
                new float[] { 2, 5, 10, 20, 40 }),
            new UpgradeItem(0, "pu_comboclic", 2, 2, "Upgrade.ComboClicks",
                new float[] { 10, 9, 8, 7, 6, 5 },
                new float[] { 3, 6, 12, 25, 50 }),
            new UpgradeItem(0, "pu_comboccap", 3, 2, "Upgrade.ComboCap",
                new float[] { 1.5f, 2f, 2.5f, 3f, 3.5f, 4f },
                new float[] { 3, 6, 12, 25, 50 }),
            new UpgradeItem(0, "pu_caseopen", 4, 0, "Upgrade.CaseProgress",
                new float[] { 0.001f, 0.0015f, 0.002f, 0.0025f, 0.003f, 0.004f },
                new float[] { 2, 5, 10, 20, 40 }),
            new UpgradeItem(0, "pu_clickcasval", 5, 1, "Upgrade.ClickerCaseValue",
                new float[] { 1, 2, 5, 10, 20, 50 },
                new float[] { 5, 10, 25, 50, 100 }),

            // Flappy coin value; defuse extra seconds and points per money unit (a divisor).
            new UpgradeItem(1, "pu_flpacin", 6, flappyRank, "Upgrade.FlappyCoin",
                new float[] { 0.01f, 0.02f, 0.03f, 0.05f, 0.07f, 0.1f },
                new float[] { 2, 5, 10, 20, 40 }),
            new UpgradeItem(1, "pu_defutim", 7, defuseRank, "Upgrade.DefuseTime",
                new float[] { 0, 1, 2, 3, 4, 5 },
                new float[] { 5, 10, 20, 40, 80 }),
            new UpgradeItem(1, "pu_defumonne", 8, defuseRank, "Upgrade.DefuseMoney",
                new float[] { 500, 450, 400, 350, 300, 250 },
                new float[] { 5, 10, 20, 40, 80 }),

            // Active bot money per second; offline bot minutes counted (under an hour).
            new UpgradeItem(2, "pu_botactive", 9, botActiveRank, "Upgrade.BotActive",
                new float[] { 0.001f, 0.002f, 0.003f, 0.005f, 0.0075f, 0.01f },
                new float[] { 5, 10, 20, 40, 80 }),
            new UpgradeItem(2, "pu_botinact", 10, botInactiveRank, "Upgrade.BotInactive",
                new float[] { 10, 15, 20, 30, 45, 59 },
                new float[] { 10, 20, 40, 80, 160 }),

            // Lucky wheel: money, game boosts, XP boosts, and the case and skin price ranges,
            // which run from the previous level's value to the current one.
            new UpgradeItem(3, "pu_lckmoney", 11, 0, "Upgrade.LuckyMoney",
                new float[] { 0.5f, 1, 2, 3, 5, 8 },
                new float[] { 3, 6, 12, 25, 50 }),
            new UpgradeItem(3, "pu_lckgame", 12, 0, "Upgrade.LuckyGame",
                new float[] { 1, 2, 3, 4, 5, 6 },
                new float[] { 3, 6, 12, 25, 50 }),
            new UpgradeItem(3, "pu_lckxp", 13, 0, "Upgrade.LuckyXp",
                new float[] { 5, 10, 15, 20, 25, 30 },
                new float[] { 3, 6, 12, 25, 50 }),
            new UpgradeItem(3, "pu_lckcasse", 14, 1, "Upgrade.LuckyCase",
                new float[] { 2, 5, 10, 20, 50, 100 },
                new float[] { 5, 10, 25, 50, 100 }),
            new UpgradeItem(3, "pu_lckskin", 15, 1, "Upgrade.LuckySkin",
                new float[] { 5, 10, 20, 50, 100, 200 },
                new float[] { 5, 10, 25, 50, 100 }),

            // Cases: rarity draw base for weapons and stickers (0..1), StatTrak chance in percent,
            // and XP per trade-up, sticker capsule, souvenir case and case.
            new UpgradeItem(4, "pu_btrwpn", 16, 0, "Upgrade.BetterWeapons",
                new float[] { 0.4f, 0.45f, 0.5f, 0.55f, 0.6f, 0.65f },
                new float[] { 10, 25, 50, 100, 200 }),
            new UpgradeItem(4, "pu_btrstic", 17, 0, "Upgrade.BetterStickers",
                new float[] { 0.4f, 0.45f, 0.5f, 0.55f, 0.6f, 0.65f },
                new float[] { 10, 25, 50, 100, 200 }),
            new UpgradeItem(4, "pu_morstrck", 18, 1, "Upgrade.MoreStatTrak",
                new float[] { 5, 7, 10, 12, 15, 20 },
                new float[] { 5, 10, 25, 50, 100 }),
            new UpgradeItem(4, "pu_xptrad", 19, tradeUpRank, "Upgrade.XpTradeUp",
                new float[] { 50, 75, 100, 150, 200, 250 },
                new float[] { 5, 10, 20, 40, 80 }),
            new UpgradeItem(4, "pu_xpstic", 20, 0, "Upgrade.XpSticker",
                new float[] { 5, 7, 10, 12, 15, 20 },
                new float[] { 2, 5, 10, 20, 40 }),
            new UpgradeItem(4, "pu_xpsouv", 21, 0, "Upgrade.XpSouvenir",
                new float[] { 15, 20, 25, 30, 40, 50 },
                new float[] { 5, 10, 20, 40, 80 }),
            new UpgradeItem(4, "pu_xpcasse", 22, 0, "Upgrade.XpCase",
                new float[] { 10, 15, 20, 25, 30, 40 },
                new float[] { 3, 6, 12, 25, 50 }),
        };
    }

    public UpgradeItem GetUpgrade(string key)
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i].key == key)
            {
                return upgrades[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The upgrades that open exactly at this rank.
    /// </summary>
    public List<UpgradeItem> GetUpgradesAtUnlockLevel(int rank)
    {
        List<UpgradeItem> list = new List<UpgradeItem>();
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i].UnlockLevel == rank)
            {
                list.Add(upgrades[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Each upgrade stores its own level if it changed.
    /// </summary>
    public void Save()
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            upgrades[i].Save();
        }
    }

    /// <summary>
    /// The levels for the cloud copy: one {key, level} entry per upgrade.
    /// </summary>
    public JSONNode SaveToJSON()
    {
        JSONArray json = new JSONArray();
        for (int i = 0; i < upgrades.Count; i++)
        {
            JSONObject entry = new JSONObject();
            entry.Add("key", upgrades[i].key);
            entry.Add("level", upgrades[i].currLevel);
            json.Add(entry);
        }
        return json;
    }

    /// <summary>
    /// Takes the levels of a cloud copy and stores them at once, since UpgradeItem.Save only
    /// writes levels raised by Upgrade.
    /// </summary>
    public void LoadFromJSON(JSONArray data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            UpgradeItem upgrade = GetUpgrade(data[i]["key"]);
            if (upgrade != null)
            {
                upgrade.currLevel = data[i]["level"].AsInt;
                ObscuredPrefs.SetInt(upgrade.key, upgrade.currLevel);
            }
        }
    }
}
