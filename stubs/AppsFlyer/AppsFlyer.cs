// Stand-in for the AppsFlyer SDK (global AppsFlyer class): no network; every call is taken and nothing is sent.
using System.Collections.Generic;

/// <summary>Attribution and event tracking, sent nowhere.</summary>
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setIsDebug(bool shouldEnable)
    {
    }

    public static void setAppID(string appleAppId)
    {
    }

    public static void init(string key)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
