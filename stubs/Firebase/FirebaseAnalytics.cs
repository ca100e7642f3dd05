// Stand-in for Firebase Analytics (Firebase.Analytics): nothing is sent; each call is recorded in Calls
// (a fresh list for each persistentDataPath, i.e. each device/world the host sets up).
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>Analytics settings and events, recorded.</summary>
    public static class FirebaseAnalytics
    {
        /// <summary>Stand-in only: the calls made so far, e.g. "SetAnalyticsCollectionEnabled False".</summary>
        public static List<string> Calls
        {
            get
            {
                if (world != Application.persistentDataPath)
                {
                    world = Application.persistentDataPath;
                    calls.Clear();
                }
                return calls;
            }
        }

        private static readonly List<string> calls = new List<string>();
        private static string world;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Calls.Add("SetAnalyticsCollectionEnabled " + enabled);
        }
    }
}
