// Stand-in for Firebase's app object (Firebase: FirebaseApp, AppOptions, DependencyStatus): the dependency
// check finds everything present (the stand-ins need nothing installed), and the default app's options come
// from no config file, so they are empty.
namespace Firebase
{
    /// <summary>Result of the Google Play services dependency check.</summary>
    public enum DependencyStatus
    {
        Available, UnavailableOther
    }

    /// <summary>Settings of a Firebase app.</summary>
    public sealed class AppOptions
    {
        public string StorageBucket { get; private set; }

        internal AppOptions()
        {
            StorageBucket = string.Empty;
        }
    }

    /// <summary>The Firebase app.</summary>
    public sealed class FirebaseApp
    {
        private static FirebaseApp defaultInstance;

        public AppOptions Options { get; private set; }

        private FirebaseApp()
        {
            Options = new AppOptions();
        }

        public static FirebaseApp DefaultInstance
        {
            get
            {
                if (defaultInstance == null) defaultInstance = new FirebaseApp();
                return defaultInstance;
            }
        }

        /// <summary>Nothing the stand-ins use needs installing, so every dependency is there.</summary>
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static StandInTask FixDependenciesAsync()
        {
            return new StandInTask(null);
        }
    }
}
