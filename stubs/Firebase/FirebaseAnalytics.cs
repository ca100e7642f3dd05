// Stand-in for Firebase Analytics (Firebase.Analytics): nothing is sent; each call is recorded in Calls
// (a fresh list for each world the host sets up).
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>Analytics settings and events, recorded.</summary>
    public static class FirebaseAnalytics
    {
        /// <summary>Stand-in only: the calls made so far, e.g. "SetAnalyticsCollectionEnabled False".</summary>
        public static readonly List<string> Calls = new List<string>();

        static FirebaseAnalytics() { Host.WorldReset += Calls.Clear; }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Calls.Add("SetAnalyticsCollectionEnabled " + enabled);
        }
    }
}
