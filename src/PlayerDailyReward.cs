using System;
using SimpleJSON;

/// <summary>
/// The daily gift: one claim per WAIT_HOURS on ServerTime's clock. Each claim pays the money of the
/// current day in REWARDS and moves to the next day; after the last day the table starts again.
/// </summary>
public class PlayerDailyReward
{
    public static readonly float[] REWARDS = new float[] { 1, 2, 3, 5, 7, 10, 15 };

    private const double WAIT_HOURS = 24;

    private bool hasClaimed;
    private DateTime lastClaim;
    private int day;

    /// <summary>
    /// Null data means the gift was never claimed, so it can be claimed at once.
    /// </summary>
    public PlayerDailyReward(JSONNode data)
    {
        hasClaimed = false;
        day = 0;
        if (data != null && data["last"] != null)
        {
            hasClaimed = true;
            lastClaim = new DateTime(long.Parse(data["last"]), DateTimeKind.Utc);
            day = data["day"].AsInt;
        }
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        if (hasClaimed)
        {
            json.Add("last", lastClaim.Ticks.ToString());
        }
        json.Add("day", day);
        return json;
    }

    /// <summary>
    /// Index in REWARDS of the next claim.
    /// </summary>
    public int Day
    {
        get
        {
            return day;
        }
    }

    /// <summary>
    /// The part of the wait that has passed: 0 right after a claim, 1 or more when the gift can be
    /// claimed (never claimed gives 1).
    /// </summary>
    public float FloatToClaim()
    {
        if (!hasClaimed)
        {
            return 1f;
        }
        return (float)((Singleton<ServerTime>.Instance.Now - lastClaim).TotalHours / WAIT_HOURS);
    }

    /// <summary>
    /// Pays the day's money, starts the next wait and tells the daily icons; returns the money
    /// paid.
    /// </summary>
    public float Claim()
    {
        float reward = REWARDS[day];
        Singleton<PlayerData>.Instance.ChangeMoney(reward, PlayerData.MoneyTypeEarn.Other);
        hasClaimed = true;
        lastClaim = Singleton<ServerTime>.Instance.Now;
        day = (day + 1) % REWARDS.Length;
        EventManager.Broadcast(EVENT.DAILY_CLAIM);
        return reward;
    }
}
