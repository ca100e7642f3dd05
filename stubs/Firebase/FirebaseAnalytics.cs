// Stand-in for Firebase Analytics (Firebase.Analytics): nothing is sent and nothing is kept.
namespace Firebase.Analytics
{
    /// <summary>Analytics settings, sent nowhere.</summary>
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }
    }
}
