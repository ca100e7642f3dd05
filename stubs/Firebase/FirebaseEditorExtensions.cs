// Stand-in for Firebase's editor extensions (Firebase.Unity.Editor): SetEditorDatabaseUrl stores the database
// address in the app's options (the database stand-in keeps its data locally whatever the address).
using System;

namespace Firebase.Unity.Editor
{
    /// <summary>Editor-only settings of a Firebase app.</summary>
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.Options.DatabaseUrl = new Uri(databaseUrl);
        }
    }
}
