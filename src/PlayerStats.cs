using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One Stat per StatsList id, listed in the enum's order. Money amounts show as money, chip
/// amounts as chips, everything else as a plain number. Values are saved by id.
/// </summary>
public class PlayerStats
{
    private static readonly StatsList[] MONEY_STATS = new StatsList[]
    {
        StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_MONEY,
        StatsList.GERERAL_EARNED_TOTAL_MONEY,
        StatsList.CLICKS_EARNED_TOTAL_MONEY,
        StatsList.DEFUSE_EARNED_TOTAL_MONEY,
        StatsList.FLAPPY_EARNED_TOTAL_MONEY,
        StatsList.BOT_ACTIVE_TOTAL_EARNED_MONEY,
        StatsList.BOT_INACTIVE_TOTAL_EARNED_MONEY,
        StatsList.SkinsJackpotWon,
        StatsList.SkinsJackpotLost,
        StatsList.ItemEarnedInBattle,
    };

    private static readonly StatsList[] CHIPS_STATS = new StatsList[]
    {
        StatsList.EVER_HAD_BIGGEST_AMOUNT_OF_COINS,
        StatsList.GENERAL_TOTAL_EARNED_COINS,
        StatsList.MoneySpentScrap,
        StatsList.RouletteWon,
        StatsList.RouletteLost,
        StatsList.JackpotWon,
        StatsList.JackpotLost,
        StatsList.CrashWon,
        StatsList.CrashLost,
    };

    private Dictionary<int, Stat> stats;

    /// <summary>
    /// Stats saved under an id that no longer exists are dropped, and new ids start at 0, so data
    /// of any stats version loads.
    /// </summary>
    public PlayerStats(JSONNode data, int version)
    {
        stats = new Dictionary<int, Stat>();
        int order = 0;
        foreach (StatsList id in Enum.GetValues(typeof(StatsList)))
        {
            float value = 0;
            if (data != null && data[((int)id).ToString()] != null)
            {
                value = data[((int)id).ToString()].AsFloat;
            }
            stats.Add((int)id, new Stat((int)id, order, value, GetType(id)));
            order++;
        }
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        foreach (KeyValuePair<int, Stat> stat in stats)
        {
            json.Add(stat.Key.ToString(), stat.Value.Value);
        }
        return json;
    }

    public Stat GetStat(int id)
    {
        return stats[id];
    }

    public void SetValue(int id, float value)
    {
        stats[id].SetValue(value);
    }

    public void ChangeValue(int id, float value)
    {
        stats[id].ChangeValue(value);
    }

    private static Stat.Type GetType(StatsList id)
    {
        if (Array.IndexOf(MONEY_STATS, id) >= 0)
        {
            return Stat.Type.Money;
        }
        if (Array.IndexOf(CHIPS_STATS, id) >= 0)
        {
            return Stat.Type.Chips;
        }
        return Stat.Type.Number;
    }
}
