using System;
using UnityEngine;

/// <summary>
/// Time source for the time-gated features (daily reward, session times). There is no time server:
/// Init takes the device clock once, and Now advances it by the real time played since, so moving
/// the device clock during a session does not move the game's time.
/// </summary>
public class ServerTime : Singleton<ServerTime>
{
    private DateTime initTime;
    private float initRealtime;

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// UTC time of the game.
    /// </summary>
    public DateTime Now
    {
        get
        {
            return initTime.AddSeconds(Time.realtimeSinceStartup - initRealtime);
        }
    }

    /// <summary>
    /// Called once at start, before anything reads Now.
    /// </summary>
    public void Init()
    {
        initTime = DateTime.UtcNow;
        initRealtime = Time.realtimeSinceStartup;
    }
}
