// Stand-in for the AppsFlyer SDK (global AppsFlyer class): no network; every call is recorded in Calls
// (a fresh list for each world the host sets up).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Attribution and event tracking, recorded.</summary>
public static class AppsFlyer
{
    /// <summary>Stand-in only: the calls made so far, e.g. "trackRichEvent af_purchase {af_revenue=1}".</summary>
    public static readonly List<string> Calls = new List<string>();

    static AppsFlyer() { Host.WorldReset += Calls.Clear; }

    public static void setAppsFlyerKey(string key)
    {
        Calls.Add("setAppsFlyerKey " + key);
    }

    public static void setIsDebug(bool shouldEnable)
    {
        Calls.Add("setIsDebug " + shouldEnable);
    }

    public static void setAppID(string appleAppId)
    {
        Calls.Add("setAppID " + appleAppId);
    }

    public static void init(string key)
    {
        Calls.Add("init " + key);
    }

    public static void trackAppLaunch()
    {
        Calls.Add("trackAppLaunch");
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        StringBuilder sb = new StringBuilder("trackRichEvent ").Append(eventName).Append(" {");
        if (eventValues != null)
        {
            bool first = true;
            foreach (KeyValuePair<string, string> kv in eventValues)
            {
                if (!first) sb.Append(", ");
                first = false;
                sb.Append(kv.Key).Append('=').Append(kv.Value);
            }
        }
        Calls.Add(sb.Append('}').ToString());
    }
}
