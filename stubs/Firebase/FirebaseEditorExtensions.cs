// Stand-in for Firebase's editor extensions (Firebase.Unity.Editor): SetEditorDatabaseUrl takes the database
// address and keeps nothing (the database stand-in keeps its data locally whatever the address).
namespace Firebase.Unity.Editor
{
    /// <summary>Editor-only settings of a Firebase app.</summary>
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
        }
    }
}
