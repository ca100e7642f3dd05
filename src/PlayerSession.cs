using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Times of the current session and the previous one, on ServerTime's clock. The end of a session
/// (and its length) is saved on quit or pause; the next start reads it for the offline bot's time
/// away and to carry the active bot's cycle over.
/// </summary>
public class PlayerSession
{
    /// <summary>
    /// The active bot's cycle length in seconds (BotActive caps its count there).
    /// </summary>
    private const int BOT_ACTIVE_CYCLE = 300;

    private DateTime sessionStart;
    private int secondsSincePrevSession;

    /// <summary>
    /// Set by quit and pause, cleared by resume; while set, Save writes the recorded end instead of
    /// the current time.
    /// </summary>
    private bool isEnded;
    private DateTime sessionEnd;
    private int sessionDuration;

    private bool isBotInactiveClaimed;
    private bool showDialogBotInactive;

    public PlayerSession(JSONNode data)
    {
        sessionStart = Singleton<ServerTime>.Instance.Now;
        secondsSincePrevSession = 0;
        isEnded = false;
        isBotInactiveClaimed = false;

        int prevDuration = 0;
        if (data != null)
        {
            DateTime prevEnd = new DateTime(long.Parse(data["end"]), DateTimeKind.Utc);
            secondsSincePrevSession = Math.Max(0, (int)(sessionStart - prevEnd).TotalSeconds);
            prevDuration = data["duration"].AsInt;
        }
        CarryOverBotActive(prevDuration);

        showDialogBotInactive = secondsSincePrevSession > 0 && Singleton<PlayerData>.Instance.Upgrades.GetUpgrade("pu_botinact").IsUnlocked();
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        if (isEnded)
        {
            json.Add("end", sessionEnd.Ticks.ToString());
            json.Add("duration", sessionDuration);
        }
        else
        {
            json.Add("end", Singleton<ServerTime>.Instance.Now.Ticks.ToString());
            json.Add("duration", GetCurrentSessionDuration());
        }
        return json;
    }

    /// <summary>
    /// Whether the offline bot's reward was taken this session.
    /// </summary>
    public bool IsBotInactiveClaimed
    {
        get
        {
            return isBotInactiveClaimed;
        }
        set
        {
            isBotInactiveClaimed = value;
        }
    }

    /// <summary>
    /// True at start when the offline bot is unlocked and time has passed since the previous
    /// session; the offline income dialog clears it.
    /// </summary>
    public bool ShowDialogBotInactive
    {
        get
        {
            return showDialogBotInactive;
        }
        set
        {
            showDialogBotInactive = value;
        }
    }

    /// <summary>
    /// Seconds since this session started.
    /// </summary>
    public int GetCurrentSessionDuration()
    {
        return (int)(Singleton<ServerTime>.Instance.Now - sessionStart).TotalSeconds;
    }

    /// <summary>
    /// Seconds between the end of the previous session and the start of this one; 0 on the first.
    /// </summary>
    public int GetSecondsSincePrevSession()
    {
        return secondsSincePrevSession;
    }

    public void OnApplicationQuit()
    {
        RecordEnd();
    }

    public void OnApplicationPause()
    {
        RecordEnd();
    }

    /// <summary>
    /// The session goes on, so a later Save writes the time of that save again.
    /// </summary>
    public void OnApplicationResume()
    {
        isEnded = false;
    }

    private void RecordEnd()
    {
        isEnded = true;
        sessionEnd = Singleton<ServerTime>.Instance.Now;
        sessionDuration = GetCurrentSessionDuration();
    }

    /// <summary>
    /// BotActive counts session seconds from a saved base (KEY_TIME) plus carried-over seconds
    /// (KEY_SAVEDTIME). The session clock restarts at 0, so the seconds the bot had counted by the
    /// previous session's end move into the carry-over (up to one cycle) and the base goes back to
    /// 0. Nothing moves before the bot has first set its base (the key is unset until then).
    /// </summary>
    private void CarryOverBotActive(int prevDuration)
    {
        if (PlayerPrefs.GetInt(BotActive.KEY_TIME, -1) < 0)
        {
            return;
        }
        int counted = prevDuration + PlayerPrefs.GetInt(BotActive.KEY_SAVEDTIME) - PlayerPrefs.GetInt(BotActive.KEY_TIME);
        PlayerPrefs.SetInt(BotActive.KEY_SAVEDTIME, Mathf.Clamp(counted, 0, BOT_ACTIVE_CYCLE));
        PlayerPrefs.SetInt(BotActive.KEY_TIME, 0);
    }
}
