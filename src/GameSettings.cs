/*
 * Editor-created asset holding the game name, numeric version code, version name and developer
 * name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "game_settings", menuName = "Settings/settings", order = 1)]
public class GameSettings : ScriptableObject
{
    public string GameName;
    public int versionCode;
    public string versionName;
    public string developerName;
}
